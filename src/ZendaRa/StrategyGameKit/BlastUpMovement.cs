/*
 * Moves a character through a knock-up arc. On the first DoMove it works out the launch speed that
 * reaches blastHeight under the character's gravity and records the expected peak. Every frame it
 * then moves sideways at speed in the chosen direction and vertically by the current velocity.
 * While rising, the vertical speed is recomputed from the distance left to the peak; after the
 * peak the character falls under gravity until it is grounded. jumpStart makes the launch happen
 * once, and only GainingControl clears it.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class BlastUpMovement : Movement
    {
        [HideInInspector]
        public float speed;

        [HideInInspector]
        public float blastHeight;

        [HideInInspector]
        public Direction direction;

        protected bool jumpStart = false;

        protected float initialVelocity;

        protected float expectedJumpPeak;

        public override Movement Init(Character character)
        {
            return base.Init(character);
        }

        // Use this for initialization
        void Start()
        {
            // characterState is set here and not in Init, so it holds only once Unity has called
            // Start.
            characterState = CharacterState.BeatUp;
        }

        public override bool DoMove()
        {
            if (!jumpStart)
            {
                // Gravity must be negative so that -2·g·h is positive. For example, g = -20 and
                // blastHeight 5 give sqrt(200) ≈ 14.14 units per second upward.
                initialVelocity = Mathf.Sqrt(-2.0f * character.Gravity * blastHeight);
                jumpStart = true;
                expectedJumpPeak = character.transform.position.y + blastHeight;
                character.SetVelocityY(initialVelocity);
            }

            // Horizontal motion runs before vertical motion, and each applies its own translate
            // for this frame.
            MoveInX();

            MoveInY();

            return true;
        }

        /// <summary>
        /// 方向移动
        /// </summary>
        protected void MoveInX()
        {
            switch (direction)
            {
                case Direction.Left:
                    character.SetVelocityX(-speed);
                    // Besides recording the velocity, the character is moved directly by speed
                    // times frame time.
                    character.Translate(-speed * TimeManager.FrameTime, 0);
                    break;
                case Direction.Right:
                    character.SetVelocityX(speed);
                    character.Translate(speed * TimeManager.FrameTime, 0);
                    break;
                // Any other direction zeroes the horizontal velocity and does not move the
                // character sideways.
                default:
                    character.SetVelocityX(0.0f);
                    break;
            }
        }

        /// <summary>
        /// y方向移动
        /// </summary>
        protected void MoveInY()
        {
            // Vertical motion runs while airborne, and also while still rising even if grounded,
            // as on the launch frame.
            if (!character.Grounded || character.Velocity.y > 0.0f)
            {
                if (character.Velocity.y > 0 && expectedJumpPeak - character.transform.position.y > 0)
                {
                    // The speed that climbs the remaining distance d under gravity g is
                    // sqrt(-2·g·d). With g = -20 and 1.25 units left, that is sqrt(50) ≈ 7.07.
                    float fixedVelocity = Mathf.Sqrt(-2.0f * (expectedJumpPeak - character.transform.position.y) * character.Gravity);
                    // The floor of 0.001 units per frame stops the rise from dwindling toward zero
                    // just under the peak. At a frame time of 0.02 it forces a speed of at least
                    // 0.05.
                    if (fixedVelocity * TimeManager.FrameTime < 0.001f)
                    {
                        fixedVelocity = 0.001f / TimeManager.FrameTime;
                    }
                    character.SetVelocityY(fixedVelocity);
                }
                else
                {
                    // Past the peak, or once velocity is no longer positive, gravity times frame
                    // time is added each frame, so a negative g pulls the character down.
                    character.AddVelocity(0.0f, TimeManager.FrameTime * character.Gravity);
                }
            }
            else
            {
                // On landing, vertical velocity is zeroed and the state becomes Ground unless the
                // character is Dead.
                character.SetVelocityY(0.0f);
                if (character.State != CharacterState.Dead)
                {
                    character.State = CharacterState.Ground;
                }
            }
            character.Translate(0.0f, character.Velocity.y * TimeManager.FrameTime, true);
        }

        public override AnimationState AnimationState
        {
            get
            {
                return AnimationState.BLASTUP;
            }
        }

        /// <summary>
        /// Returning false reports that control is not released, so jumpStart is kept and the
        /// flight goes on; GainingControl clears it for the next knock-up.
        /// </summary>
        public override bool LosingControl()
        {
            return false;
        }

        public override void GainingControl()
        {
            jumpStart = false;
        }
    }
}
