/*
 * Applies a damage box's damage to Blood: straight to a given target, or else once to each
 * distinct character other than the attacker whose hurt box overlaps a circle or box cast at the
 * position on the HurtBox layer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public static class DamageBox
    {
        /// <summary>
        /// Takes the box's damage from the target, or, with no target, from every other character
        /// whose hurt box the box overlaps at position.
        /// </summary>
        public static void CreateDamageBox(DamageBoxData damageBoxData, Character character, Vector3 position, int direction, Vector3 velocity, ProjectileData projectileData, Character target = null)
        {
            if (target != null)
            {
                target.Blood -= damageBoxData.damage;
                return;
            }

            // The NonAlloc casts fill at most these 10 slots, so any further overlaps go unhit.
            RaycastHit2D[] hits = new RaycastHit2D[10];
            Vector2 origin = new Vector2(position.x, position.y);
            int mask = 1 << LayerMask.NameToLayer("HurtBox");
            // Zero distance makes the cast a plain overlap test; a circle's radius is half of
            // boxSize.x, so a width of 2 gives radius 1.
            int count = projectileData.boxType == BoxType.Circle
                ? Physics2D.CircleCastNonAlloc(origin, projectileData.boxSize.x / 2.0f, Vector2.zero, hits, 0, mask)
                : Physics2D.BoxCastNonAlloc(origin, projectileData.boxSize, 0, Vector2.zero, hits, 0, mask);

            HashSet<Character> hurt = new HashSet<Character>();
            for (int i = 0; i < count; i++)
            {
                CharacterHurtBox hurtBox = hits[i].collider.GetComponent<CharacterHurtBox>();
                // Add is false for a character already hit through another of its colliders, so
                // each character loses the damage once per call.
                if (hurtBox != null && hurtBox.Character != null && hurtBox.Character != character && hurt.Add(hurtBox.Character))
                {
                    hurtBox.Character.Blood -= damageBoxData.damage;
                }
            }
        }
    }
}
