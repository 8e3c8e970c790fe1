using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    public abstract class BaseInput : MonoBehaviour
    {
        /// <summary>
        /// -1 for left, 1 for right, 0 for neither (or both).
        /// </summary>
        public abstract int HorizontalAxisDigital { get; }
    }

    public class LeftRightButtonInput : BaseInput
    {
        public override int HorizontalAxisDigital
        {
            get { return (Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (Input.GetKey(KeyCode.LeftArrow) ? 1 : 0); }
        }
    }
}
