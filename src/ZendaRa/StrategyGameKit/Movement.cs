/*
 * Base component for character movements. Init binds a movement to a Character and returns the
 * movement itself, so the call can be chained. Apart from Init, every virtual here is a neutral
 * default: empty hooks, false from DoMove, LosingControl and ForceMaintainControl, 0 for facing
 * and priority, true for ground snapping and IDLE for the animation. Subclasses set characterState
 * to the state they represent. MovementInfo is a separate holder for a name and a description.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class Movement : MonoBehaviour
    {
        [HideInInspector]
        public CharacterState characterState;

        protected Character character;

        /// <returns>Return -1 when facing left, 1 when facing right and 0 when no facing was given or a transition is occuring between directions</returns>
        public virtual int FacingDirection
        {
            get { return 0; }
        }

        public virtual bool ShouldSnapToGround
        {
            get { return true; }
        }

        public virtual AnimationState AnimationState
        {
            get { return AnimationState.IDLE; }
        }

        public virtual Movement Init(Character character)
        {
            this.character = character;
            return this;
        }

        public virtual void Reset()
        {
        }

        /// <summary>
        /// The base returns false; each subclass shown here overrides it to return true.
        /// </summary>
        public virtual bool DoMove()
        {
            return false;
        }

        public virtual void DoDamage(DamageInfo info)
        {
        }

        public virtual void DoDeath(DamageInfo info)
        {
        }

        public virtual void GainingControl()
        {
        }

        /// <returns>true on success false if movement refuses to let go</returns>
        public virtual bool LosingControl()
        {
            return false;
        }

        public virtual void SetDirection(Vector2 direction)
        {
        }

        public virtual void HitCharacter(Character character, DamageInfo info)
        {
        }

        public virtual void SwitchDirection()
        {
        }

        /// <summary>
        /// The base never forces control to stay with this movement.
        /// </summary>
        public virtual bool ForceMaintainControl()
        {
            return false;
        }

        public virtual int AnimationPriority
        {
            get { return 0; }
        }
    }

    /// <summary>
    /// 移动信息
    /// </summary>
    public class MovementInfo
    {
        public MovementInfo(string name, string description)
        {
            Name = name;
            Description = description;
        }

        public string Name { get; protected set; }

        public string Description { get; protected set; }
    }
}
