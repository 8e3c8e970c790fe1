/*
 * Holds a character in the Damage state without moving it. Init sets the state and the animation
 * it reports, DoMove returns true without moving, and LosingControl returns false.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class DamageMovement : Movement
    {
        AnimationState animation;

        public override AnimationState AnimationState
        {
            get { return animation; }
        }

        public override bool DoMove()
        {
            return true;
        }

        public override void GainingControl()
        {
        }

        public override bool LosingControl()
        {
            return false;
        }

        public override Movement Init(Character character)
        {
            characterState = CharacterState.Damage;
            animation = AnimationState.opponent_walk;
            return base.Init(character);
        }
    }
}
