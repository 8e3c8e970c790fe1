/*
 * Gives a character blood, velocity, a ground height and a state. Each state is handled by one
 * Movement component on the same object. Setting State moves control to the matching Movement, and
 * Update calls its DoMove each frame. Blood reaching zero sets State to Dead. The Movements read
 * the kit's gravity and velocity and move the character with Translate.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public enum CharacterState
    {
        Ground,
        BeatUp,
        Damage,
        Dead
    }

    [Serializable]
    public class CharacterData
    {
        public float MaxBlood = 100;
    }

    /// <summary>
    /// Runs the Movement components on its object: the one whose characterState matches State moves it.
    /// </summary>
    public class Character : MonoBehaviour
    {
        [SerializeField]
        private float gravity = -20f;

        [SerializeField]
        private CharacterData characterData = new CharacterData();

        private Vector2 velocity;

        /// <summary>
        /// Taken from the y position at Start. Grounded and snapped Translate calls measure against
        /// it.
        /// </summary>
        private float groundHeight;

        private float blood;

        private CharacterState state;

        private Movement[] movements;

        private Movement movement;

        public float Gravity
        {
            get { return gravity; }
        }

        public CharacterData CharacterData
        {
            get { return characterData; }
        }

        public Vector2 Velocity
        {
            get { return velocity; }
        }

        public bool Grounded
        {
            get { return transform.position.y <= groundHeight; }
        }

        public float Blood
        {
            get { return blood; }
            set
            {
                // Negative values clamp to 0. Setting -15 stores 0 and switches to Dead once,
                // because the check skips a character already dead.
                blood = Mathf.Max(value, 0);
                if (blood == 0 && state != CharacterState.Dead)
                {
                    State = CharacterState.Dead;
                }
            }
        }

        /// <summary>
        /// Hands control from the active movement to the one with this characterState.
        /// </summary>
        public CharacterState State
        {
            get { return state; }
            set
            {
                // The old movement gets LosingControl before the state changes. This happens even
                // when the new state is the same as the old one.
                if (movement != null)
                {
                    movement.LosingControl();
                }
                state = value;
                // If no Movement matches, movement is null and Update moves nothing.
                movement = Array.Find(movements, m => m.characterState == value);
                if (movement != null)
                {
                    movement.GainingControl();
                }
            }
        }

        void Awake()
        {
            blood = characterData.MaxBlood;
            movements = GetComponents<Movement>();
            foreach (Movement m in movements)
            {
                m.Init(this);
            }
            // The first movement is chosen for the default state, Ground, without a call to
            // GainingControl.
            movement = Array.Find(movements, m => m.characterState == state);
        }

        void Start()
        {
            // Taken at Start, not Awake, so a position set right after instantiation counts as the
            // ground.
            groundHeight = transform.position.y;
        }

        void Update()
        {
            if (movement != null)
            {
                movement.DoMove();
            }
        }

        public void SetVelocityX(float x)
        {
            velocity.x = x;
        }

        public void SetVelocityY(float y)
        {
            velocity.y = y;
        }

        public void AddVelocity(float x, float y)
        {
            velocity += new Vector2(x, y);
        }

        public void Translate(float x, float y, bool snapToGround = false)
        {
            Vector3 position = transform.position + new Vector3(x, y, 0);
            // When snapping, a move that would end below the ground stops at the ground. Moves
            // upward are not changed.
            if (snapToGround && position.y < groundHeight)
            {
                position.y = groundHeight;
            }
            transform.position = position;
        }
    }
}
