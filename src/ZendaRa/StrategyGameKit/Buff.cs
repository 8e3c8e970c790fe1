/*
 * Applies a timed effect to a character. Init stores the data and target and starts a coroutine
 * that removes this component after buffData.duration seconds. Update calls DoBuff whenever the
 * interval timer has run out and then reloads it from buffData.interval, so the first tick comes
 * on the first Update. Init must run before that Update, because Update reads buffData. Subclasses
 * put the effect in DoBuff.
 */
using UnityEngine;
using System.Collections;

namespace ZendaRa.StrategyGameKit
{
    //暂时只考虑持续时间型的buff

    /// <summary>
    /// 角色状态（增益）
    /// </summary>
    public class Buff : MonoBehaviour
    {
        /// <summary>
        /// 间隔计时器
        /// </summary>
        protected float intervalTimer;

        protected BuffData buffData;

        protected Character character;

        public virtual void Init(BuffData buffData, Character character)
        {
            this.buffData = buffData;
            this.character = character;
            StartCoroutine(Remove(buffData.duration));
        }

        void Update()
        {
            if (intervalTimer <= 0)
            {
                DoBuff();
                intervalTimer = buffData.interval;
            }
            else
            {
                intervalTimer -= Time.deltaTime;
            }
        }

        IEnumerator Remove(float duration)
        {
            yield return new WaitForSeconds(duration);

            // Destroy(this) removes only this component, not its GameObject.
            Destroy(this);
        }

        protected virtual void DoBuff() { }
    }
}
