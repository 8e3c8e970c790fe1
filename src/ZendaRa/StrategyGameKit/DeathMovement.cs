/*
 * Plays out a character's death. Init marks the state Dead and reports the idle0 animation, and
 * GainingControl stages the physics. It spawns a weapon prefab from Resources at a child part's
 * position and pushes it with two forces. It then switches the skeleton to a 2D ragdoll and tweens
 * one bone sideways over one second. Finally it moves every child collider to the
 * MajorCharacterDeath layer and gives a child body a large impulse.
 */
using DG.Tweening;
using Spine.Unity;
using Spine.Unity.Modules;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public class DeathMovement : Movement
    {
        AnimationState animation;

        public override Movement Init(Character character)
        {
            characterState = CharacterState.Dead;
            animation = AnimationState.idle0;

            return base.Init(character);
        }

        public override AnimationState AnimationState
        {
            get
            {
                return animation;
            }
        }

        public override void GainingControl()
        {
            //必须写在资源路径下，才能正确的读到
            GameObject weaponPrefab = Resources.Load("Prefab/Weapon/deathWeapon") as GameObject;
            GameObject deathWeapon = Instantiate(weaponPrefab);
            // This lookup goes through this.transform, while the ones below go through
            // character.transform, so the path must exist under this component's object.
            deathWeapon.transform.position = this.transform.Find("skeleton/collider/shenzi").position;
            deathWeapon.GetComponent<Rigidbody2D>().AddForce(new Vector2(-1000, -200));
            // Applying the second force 5 units to the right of the weapon's centre adds spin as
            // well as a push.
            deathWeapon.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(-300, 400),
                deathWeapon.transform.position + new Vector3(5, 0, 0));

            string partname = "shenzi";

            character.transform.Find("skeleton").GetComponent<SkeletonRagdoll2D>().Apply();

            Transform rig1 = character.transform.Find("skeleton/SkeletonUtility-Root");

            // In Override mode the bone takes its pose from its transform, so the tween below
            // drives it instead of the animation.
            rig1.Find("root/touying").GetComponent<SkeletonUtilityBone>().mode = SkeletonUtilityBone.Mode.Override;
            Vector3 touyingInitPosition = character.transform.Find("skeleton/collider/" + partname).transform.position;

            // The target keeps the bone's own height but takes x and z from the collider part; the
            // tween then goes 3.8 units further left.
            Vector3 temp = new Vector3(touyingInitPosition.x, rig1.Find("root/touying").position.y, touyingInitPosition.z);

            rig1.Find("root/touying").DOMove(temp + new Vector3(-3.8f, 0, 0), 1);

            // GetComponentsInChildren includes the character's own object, so its colliders change
            // layer too.
            Collider2D[] collidersTemp = character.transform.GetComponentsInChildren<Collider2D>();

            for (int i = 0; i < collidersTemp.Length; i++)
            {
                collidersTemp[i].gameObject.layer = LayerMask.NameToLayer("MajorCharacterDeath");
            }

            // The impulse is (-8000, 8000), up and to the left, applied with the default force
            // mode.
            character.transform.Find("skeleton/" + partname).GetComponent<Rigidbody2D>().AddForce(new Vector2(-1, 1) * 8000);
        }
    }
}
