using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// Marks a collider as the place where its parent Character takes hits.
    /// </summary>
    public class CharacterHurtBox : MonoBehaviour
    {
        private Character character;

        public Character Character
        {
            get
            {
                if (character == null)
                {
                    character = GetComponentInParent<Character>();
                }
                return character;
            }
        }
    }
}
