using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// Runs a pooled projectile. CreateProjectile takes one from the pool, places and turns it
    /// along the shoot vector and calls Init, which resets per-shot state, sets velocity, plays a
    /// tone and schedules a return to the pool after distance / speed seconds. Each Update overlaps
    /// a box or circle at the shot's position against layerMask and walks the hits in order. Ground
    /// and defence hits stop the scan through virtual hooks. Character hits are counted once per
    /// instance id and, depending on the pass-through type, launch the damage boxes listed in
    /// projectileData.
    /// </summary>
    public class Projectile : PoolObject
    {
        /// <summary>
        /// Size of the reused hit buffer; a cast that overlaps more than 10 colliders reports only
        /// 10.
        /// </summary>
        private const int MAX_HIT = 10;

        protected int targetGroundLayer; // 碰撞目标的地面层级

        protected bool isHitDefence;

        /// <summary>
        /// Instance ids of characters already hit in the current pass; null until the first Init.
        /// </summary>
        protected HashSet<int> targetHashSet = null;

        protected float duration;

        protected Rigidbody2D rgdbody2D;

        protected SpriteRenderer spriteRenderer;

        protected Character character;

        protected new Collider2D collider2D;

        protected ProjectileData projectileData;

        protected RaycastHit2D[] raycastHit2DArray = null;

        /// <summary>
        /// Damage box ids from projectileData.damageBoxs, split on '|', so "a|b" gives two boxes
        /// launched in order.
        /// </summary>
        protected string[] damageBoxArray;

        /// <summary>
        /// The base SetLayerMask leaves this untouched, and a mask of 0 makes the casts match no
        /// layer.
        /// </summary>
        protected int layerMask;

        /// <summary>
        /// Copied from targetGroundLayer right after SetLayerMask, so subclasses must set that
        /// field there.
        /// </summary>
        private int groundLayerId;

        private int defenceLayerId;

        /// <summary>
        /// Targets hit so far under DamagePass; reset on each Init and whenever maxPassiveNum is
        /// reached.
        /// </summary>
        private int currPassiveNum;

        #region Properties
        public Rigidbody2D Rigidbody2D
        {
            get { return rgdbody2D; }
        }

        public SpriteRenderer SpriteRenderer
        {
            get { return spriteRenderer; }
        }

        public Character Character
        {
            get { return character; }
        }

        public Collider2D Collider2D
        {
            get { return collider2D; }
        }

        public ProjectileData ProjectileData
        {
            get { return projectileData; }
        }
        #endregion

        /// <summary>
        /// 只会执行一次
        /// </summary>
        public override void InitOnce()
        {
            // Each component is looked up only if not already cached, so calling this again does
            // no extra searching.
            base.InitOnce();
            if (rgdbody2D == null)
            {
                rgdbody2D = GetComponent<Rigidbody2D>();
            }
            if (spriteRenderer == null)
            {
                spriteRenderer = GetComponentInChildren<SpriteRenderer>();
            }
            if (collider2D == null)
            {
                collider2D = GetComponentInChildren<Collider2D>();
            }
        }

        /// <summary>
        /// 对象池调用，因此Awake和Start并不会执行
        /// </summary>
        public virtual void Init(ProjectileData projectileData, Character parent, Vector2 shootVector)
        {
            // Turns Update back on, since HitGround, HitOpponent and HitDefence switch it off.
            enabled = true;

            this.character = parent;
            this.projectileData = projectileData;
            // The travel time implied by range and speed, for example 10 units at 5 units per
            // second gives 2. The shot goes back to the pool after it.
            duration = projectileData.distance / projectileData.speed;
            rgdbody2D.bodyType = RigidbodyType2D.Static;
            collider2D.enabled = true;
            defenceLayerId = LayerMask.NameToLayer("Defence");
            currPassiveNum = 0;
            isHitDefence = false;
            damageBoxArray = projectileData.damageBoxs.Split('|');
            if (targetHashSet == null)
            {
                targetHashSet = new HashSet<int>();
            }
            // Cleared so that targets from this pooled object's previous shot do not block new
            // hits.
            targetHashSet.Clear();
            rgdbody2D.bodyType = RigidbodyType2D.Dynamic;
            rgdbody2D.velocity = shootVector;
            // A fresh buffer for each shot, holding up to MAX_HIT results.
            raycastHit2DArray = new RaycastHit2D[MAX_HIT];
            SetLayerMask();
            groundLayerId = targetGroundLayer;

            // 出生音效
            AudioManager.Instance.PlayTone(projectileData.toneName);

            // Returns the shot to the pool after its duration whether or not it has hit anything.
            StartCoroutine(DestroySelf(duration));
        }

        /// <summary>
        /// Waits the full travel time, then hands the GameObject back to the resource pool.
        /// </summary>
        IEnumerator DestroySelf(float time)
        {
            yield return new WaitForSeconds(time);
            ResourceManager.Instance.ReturnObjectToPool(gameObject);
        }

        protected virtual void SetLayerMask() { }

        void Update()
        {
            // Only distance to the right of the main camera is checked. With the camera at x 0, a
            // shot at x 15 is returned; shots to the left are never culled here.
            if (transform.position.x - Camera.main.transform.position.x >= 15f)
            {
                Debug.Log("clear");
                ResourceManager.Instance.ReturnObjectToPool(this.gameObject);
                return;
            }

            // With a zero direction and a distance of 0, both casts act as overlap tests at the
            // current position.
            int hitMax = 0;
            switch (projectileData.boxType)
            {
                case BoxType.Square:
                    // boxSize gives the full width and height of an unrotated box.
                    hitMax = Physics2D.BoxCastNonAlloc(new Vector2(transform.position.x, transform.position.y), projectileData.boxSize, 0, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
                case BoxType.Circle:
                    // The circle radius is half of boxSize.x; for example, 1.2 gives 0.6.
                    hitMax = Physics2D.CircleCastNonAlloc(new Vector2(transform.position.x, transform.position.y), projectileData.boxSize.x / 2.0f, Vector2.zero, raycastHit2DArray, 0, layerMask);
                    break;
            }

            // Any other boxType leaves hitMax at 0, so no hits are handled.
            if (hitMax <= 0)
            {
                return;
            }

            int instanceId = 0;
            GameObject gameObject = null;
            for (int index = 0; index < hitMax; index++)
            {
                gameObject = raycastHit2DArray[index].collider.gameObject;

                // A ground hit ends the scan for this frame, even if characters come later in the
                // buffer.
                if (gameObject.layer == groundLayerId)
                {
                    HitGround();
                    break;
                }

                // isHitDefence is reset in Init and not set anywhere in this class, so a subclass
                // has to set it to stop later scans.
                if (isHitDefence)
                {
                    break;
                }

                if (gameObject.layer == defenceLayerId)
                {
                    HitDefence(gameObject);
                    break;
                }

                // Colliders without a CharacterHurtBox, or whose box has no character, are passed
                // over.
                CharacterHurtBox characterHurtBox = gameObject.GetComponent<CharacterHurtBox>();

                // For Enemy targets, the shooter's own hurt box is skipped.
                if (projectileData.targetType == TargetType.Enemy && characterHurtBox != null && characterHurtBox.Character == character)
                {
                    continue;
                }

                if (characterHurtBox == null)
                {
                    continue;
                }

                if (characterHurtBox.Character == null)
                {
                    continue;
                }

                instanceId = characterHurtBox.Character.GetInstanceID();

                // Each character is counted only once. The set is cleared when a shot starts or
                // finishes, so a target cannot be hit twice by the same pass.
                if (targetHashSet.Contains(instanceId))
                {
                    continue;
                }

                targetHashSet.Add(instanceId);

                //hit target and do HIT damage 
                switch (projectileData.passThroughType)
                {
                    // NotPass: the first new character clears the set, launches every damage box
                    // aimed at that target and ends the shot through HitOpponent.
                    case PassThroughType.NotPass://don't pass :simple bullet
                        targetHashSet.Clear();
                        // The boxes run on the framework's coroutine runner, so delayed boxes go
                        // on even if this pooled object is deactivated.
                        ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray, characterHurtBox.Character));
                        HitOpponent(characterHurtBox.transform);
                        return;
                    case PassThroughType.DamagePass:
                        // DamagePass: with maxPassiveNum 3, the first two new targets launch
                        // untargeted boxes. The third resets the count, launches boxes at that
                        // target and ends the shot.
                        currPassiveNum++;
                        if (currPassiveNum >= projectileData.maxPassiveNum)
                        {
                            currPassiveNum = 0;
                            targetHashSet.Clear();
                            ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray, characterHurtBox.Character));
                            HitOpponent(characterHurtBox.transform);
                        }
                        else
                        {
                            ZendaRaFramework.Instance.StartCoroutine(LauchDamageBox(damageBoxArray));
                        }
                        // Both of these types return here, so at most one new character is handled
                        // per frame. Any other pass-through type keeps scanning the buffer.
                        return;
                }
            }
        }

        /// <summary>
        /// 创建子弹（其实就是攻击碰撞盒）
        /// </summary>
        /// <param name="projectileData"></param>
        /// <param name="character"></param>
        /// <param name="basePosition"></param>
        /// <param name="shootVector"></param>
        /// <param name="direction"></param>
        public static void CreateProjectile(ProjectileData projectileData, Character character, Vector3 basePosition, Vector3 shootVector, int direction)
        {
            var go = ResourceManager.Instance.GetObjectFromPool(projectileData.resourcePath, true, 20, typeof(Projectile), false);
            // colliderStartOffset is given for a shot facing right and is turned toward the shoot
            // direction. An offset of (1, 0) with shootVector pointing straight up places the shot
            // 1 unit above basePosition.
            var offsetVector = Quaternion.FromToRotation(Vector3.right, shootVector) * projectileData.colliderStartOffset.normalized;
            go.transform.position = basePosition + offsetVector * projectileData.colliderStartOffset.magnitude;

            go.transform.rotation = Quaternion.FromToRotation(Vector3.right, shootVector);

            // The prefab's first child must exist; it takes the particle offset in local space.
            go.transform.GetChild(0).localPosition = projectileData.particleStartOffset;

            var pr = go.GetComponent<Projectile>();
            pr.Init(projectileData, character, shootVector);
        }

        protected virtual IEnumerator LauchDamageBox(string[] damageBoxArray, Character target = null)
        {
            // Shooter and data are taken at launch, since a delayed box may fire after the shot is
            // pooled and handed to another shooter.
            Character character = this.character;
            // Together with the line above, this captures the shooter and data at launch.
            ProjectileData projectileData = this.projectileData;
            for (int i = 0; i < damageBoxArray.Length; i++)
            {
                string damageBoxId = damageBoxArray[i];
                // The dictionary indexer throws KeyNotFoundException for an id missing from the
                // attack config.
                DamageBoxData damageBoxData = StrategyGameData.Instance.attackDataConfig.damageBoxDataDictionary[damageBoxId];

                // Delays add up: boxes with delays of 0.1 and 0.2 fire at 0.1 and 0.3 seconds.
                if (damageBoxData.delayTime > 0)
                {
                    yield return new WaitForSeconds(damageBoxData.delayTime);
                }

                // Position, facing and velocity are read as each box fires, so a delayed box uses
                // where the shot is at that moment, not where it hit.
                var basePosition = transform.position;
                // Facing comes from the sign of localScale.x, not from the rotation set in
                // CreateProjectile.
                int direction = transform.localScale.x > 0.0f ? 1 : -1;
                Vector3 colliderPosition = basePosition;

                Singleton<ParticleManager>.Instance.PlayEffect(damageBoxData.effectId, colliderPosition, character.transform, direction);

                DamageBox.CreateDamageBox(damageBoxData, character, colliderPosition, direction, new Vector3(rgdbody2D.velocity.x, rgdbody2D.velocity.y, 0), projectileData, target);
            }
        }

        public virtual void HitGround()
        {
            // Disabling the component stops Update scanning, while the pending return to the pool
            // from DestroySelf still runs.
            enabled = false;
        }

        public virtual void HitOpponent(Transform parent)
        {
            enabled = false;
        }

        protected virtual void HitDefence(GameObject target)
        {
            enabled = false;
        }
    }
}
