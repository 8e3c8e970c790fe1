using UnityEngine;

namespace ZendaRa
{
    public static class TimeManager
    {
        /// <summary> This frame's time step. </summary>
        public static float FrameTime
        {
            get { return Time.deltaTime; }
        }
    }
}
