/*
 * Holds a trigger's type, number and name as settable properties. The constructor sets only the
 * type; Id and Name stay 0 and null until assigned.
 */
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    /// 触发器物体信息
    /// </summary>
    public class TriggerObjectInfo
    {
        /// <summary>
        /// TriggerType is virtual, so a subclass override receives this assignment during
        /// construction.
        /// </summary>
        public TriggerObjectInfo(TriggerType triggerType, float delayTime)
        {
            this.TriggerType = triggerType;
        }

        /// <summary>
        /// 触发器类型
        /// </summary>
        public virtual TriggerType TriggerType
        {
            get;
            set;
        }

        /// <summary>
        /// 编号
        /// </summary>
        public int Id
        {
            get;
            set;
        }

        /// <summary>
        /// 名字
        /// </summary>
        public string Name
        {
            get;
            set;
        }
    }
}
