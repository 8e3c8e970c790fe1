/*
 * Idle grounded movement. Init sets the Ground state, DoMove returns true without moving,
 * LosingControl returns false and AnimationState reports NONE.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class GroundMovement : Movement
    {
        public override Movement Init(Character character)
        {
            characterState = CharacterState.Ground;
            return base.Init(character);
        }

        public override void GainingControl()
        {
        }

        public override bool LosingControl()
        {
            return false;
        }

        public override AnimationState AnimationState
        {
            get { return AnimationState.NONE; }
        }

        public override bool DoMove()
        {
            return true;
        }
    }
}
