/*
 * Ties a trigger collider to its owning character. Start finds the GameCharacter on a parent when
 * none is set. On a trigger entry the box disables its own BoxCollider2D, then plays the character
 * animation named by the entering object's Trigger property data.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class CharacterTriggerBox : MonoBehaviour
    {
        protected GameCharacter character;

        private GameObject triggerObject;

        public virtual GameCharacter Character
        {
            get { return character; }
        }

        private void Start()
        {
            if (character == null)
            {
                //获取父物体的角色组件
                character = gameObject.GetComponentInParent<GameCharacter>();
            }
        }

        public void OnTriggerEnter2D(Collider2D collision)
        {
            // The entering object is kept so that PlayCharacterContactAnimation can read its
            // Trigger; that object must carry a Trigger component.
            triggerObject = collision.gameObject;

            // 在播放相应角色动画时，关闭碰撞盒
            GetComponent<BoxCollider2D>().enabled = false;

            PlayCharacterContactAnimation();
        }

        /// <summary>
        ///     角色动画
        /// </summary>
        public void PlayCharacterContactAnimation()
        {
            PropertyData propertyData = triggerObject.GetComponent<Trigger>().PropertyData;
            // animationParameter must parse as an integer; int.Parse throws a FormatException
            // otherwise.
            character.PlayCharacterAnimation(propertyData.name, int.Parse(propertyData.animationParameter));
        }
    }
}
