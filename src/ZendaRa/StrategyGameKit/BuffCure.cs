/*
 * Heals on each buff tick by adding buffData.value to Blood, clamped to between 0 and MaxBlood,
 * and skips dead characters.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 治疗
    /// </summary>
    public class BuffCure : Buff
    {
        protected override void DoBuff()
        {
            if (character.State != CharacterState.Dead)
            {
                character.Blood = Mathf.Clamp(character.Blood + buffData.value, 0, character.CharacterData.MaxBlood);
            }
        }
    }
}
