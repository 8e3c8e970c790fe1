using System;
using System.Collections.Generic;
using ZendaRa.UI.TableData;

namespace ZendaRa.StrategyGameKit
{
    [Serializable]
    public class DamageBoxData
    {
        public string id;

        // Seconds before this box (and every later one of the shot) is launched
        public float delayTime;

        public string effectId;

        public float damage;
    }

    public class AttackDataConfig
    {
        public Dictionary<string, DamageBoxData> damageBoxDataDictionary = new Dictionary<string, DamageBoxData>();
    }

    /// <summary>
    /// The kit's tables, loaded from Resources.
    /// </summary>
    public class StrategyGameData : Singleton<StrategyGameData>
    {
        public AttackDataConfig attackDataConfig;

        void Awake()
        {
            attackDataConfig = new AttackDataConfig();
            foreach (DamageBoxData data in TableReader.Load<DamageBoxData>("Data/DamageBoxData"))
            {
                attackDataConfig.damageBoxDataDictionary[data.id] = data;
            }
        }
    }
}
