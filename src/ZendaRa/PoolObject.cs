using UnityEngine;

namespace ZendaRa
{
    /// <summary>
    /// An object handed out by ResourceManager's pools.
    /// </summary>
    public class PoolObject : MonoBehaviour
    {
        /// <summary> Runs once, when the pool builds the object. </summary>
        public virtual void InitOnce()
        {
        }
    }
}
