/*
 * Declares the kit's enums and the serializable data holders for buffs and projectiles, whose
 * public fields Unity can serialize; ProjectileData's boxType and boxSize pick the shape and size
 * of the hit cast in DamageBox.
 */
using System;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public enum AnimationState
    {
        NONE,
        IDLE,
        BLASTUP,
        idle0,
        opponent_walk
    }

    public enum Direction
    {
        None,
        Left,
        Right
    }

    public enum DamageType
    {
        Normal,
        BlastUp
    }

    public enum BoxType
    {
        Square,
        Circle
    }

    public enum TargetType
    {
        Enemy,
        All
    }

    public enum PassThroughType
    {
        NotPass,
        DamagePass
    }

    public class DamageInfo
    {
    }

    [Serializable]
    public class BuffData
    {
        public float duration;

        public float interval;

        public float value;
    }

    [Serializable]
    public class ProjectileData
    {
        public string resourcePath;

        public Vector3 colliderStartOffset;

        public Vector3 particleStartOffset;

        public float distance;

        public float speed;

        // Damage box ids separated by '|'
        public string damageBoxs;

        public string toneName;

        public BoxType boxType;

        /// <summary>
        /// For a circle only x is read, as the diameter; a box uses both axes as its full width and
        /// height.
        /// </summary>
        public Vector2 boxSize;

        public TargetType targetType;

        public PassThroughType passThroughType;

        public int maxPassiveNum;
    }
}
