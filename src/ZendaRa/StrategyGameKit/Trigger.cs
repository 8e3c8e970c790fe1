/*
 * Holds the settings of one character-property object and offers empty virtual hooks for clicks,
 * drags, animations and resets, which subclasses fill in. Init copies the settings from
 * PropertyData, turning string fields into flags and parsing two enum fields by name. For click
 * animation, drag animation and linkage, the value "-1" means off. Entering a trigger clears
 * isClickOnProperty; the other trigger callbacks and Update do nothing here.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace ZendaRa.StrategyGameKit
{
    /// <summary>
    ///     角色属性对应物件
    /// </summary>
    public class Trigger : PoolObject
    {
        [HideInInspector]
        public GameCharacter character;

        [HideInInspector]
        public Vector3 initialPositon;

        //在服装（换装）触发器里面使用
        [HideInInspector]
        public bool isCreateTargetArea;

        //判断点击和移动，角色属性对应物件有o和move
        [HideInInspector]
        public bool isClickOnProperty;

        [HideInInspector]
        public bool isInTriggerArea;

        /// <summary>
        /// Unlike the other fields, this is visible in the Inspector, and Init does not set it.
        /// </summary>
        public bool isLocked; //判断是否被解开

        //假如只能属性对应物件有一个时候，即只有o/只有move，只有在动画播放完后触发
        [HideInInspector]
        public bool isAnimationOver;

        protected PropertyData propertyData;

        //用于物体组件里面，判断是哪个属性
        [HideInInspector]
        public string propertyName;

        //判断中目标对象的名称
        [HideInInspector]
        public string targetObjectName;

        //存放要切换图片的位置
        [HideInInspector]
        public string targetArea;

        //用于存放提示的的样式，即三种：无，矩形，圆形
        [HideInInspector]
        public TipShapType TipShapType;

        [HideInInspector]
        public string branchStage;

        //存放播放角色动画时使用的参数
        [HideInInspector]
        public bool isPlayClickAnimation;

        [HideInInspector]
        public bool isPlayDragAnimation;

        //存放角色动画类型
        [HideInInspector]
        public ContactAnimationType ContactAnimationType;

        [HideInInspector]
        public string animationParameter;

        [HideInInspector]
        public bool isLinkage;

        //解锁条件 无，看广告，小游戏1，小游戏2
        [HideInInspector]
        public UnlockConditionType UnlockConditionType;

        //代表处理完后的统一回调函数类型
        [HideInInspector]
        public CallBackType CallBackType;

        //判断是不是该属性下面的最后一个对应物件
        [HideInInspector]
        public bool isLastProperty;

        #region Properties

        public PropertyData PropertyData
        {
            get { return propertyData; }
        }

        #endregion

        public override void InitOnce()
        {
            base.InitOnce();
        }

        public virtual void Init(PropertyData property)
        {
            // The data object is kept whole, so PropertyData returns the same instance that was
            // passed in.
            propertyData = property;
            propertyName = property.name;
            targetObjectName = property.target;
            targetArea = property.targetArea;
            TipShapType = property.tipShapType;
            branchStage = property.branch;

            // Any value other than exactly "-1", such as "0", turns the flag on.
            if (property.clickAnimation == "-1")
            {
                isPlayClickAnimation = false;
            }
            else
            {
                isPlayClickAnimation = true;
            }

            // The same "-1" rule as for the click animation.
            if (property.dragAnimation == "-1")
            {
                isPlayDragAnimation = false;
            }
            else
            {
                isPlayDragAnimation = true;
            }

            // Enum.Parse takes a member name such as Repeat, or a numeric string, and throws
            // ArgumentException for anything else.
            ContactAnimationType = (ContactAnimationType) Enum.Parse(typeof(ContactAnimationType), property.playAnimation);

            animationParameter = property.animationParameter;

            // The "-1" rule applies to linkage as well.
            if (property.linkage == "-1")
            {
                isLinkage = false;
            }
            else
            {
                isLinkage = true;
            }

            // Parsed by name in the same way, so the data must hold a member name such as
            // MiniGame1.
            UnlockConditionType = (UnlockConditionType) Enum.Parse(typeof(UnlockConditionType), property.unlockCondition);

            // CallBackType is already typed in PropertyData, so it is copied without parsing.
            CallBackType = property.callBackType;
        }

        public virtual void OnTriggerEnter2D(Collider2D collision)
        {
            // Any collider that enters resets isClickOnProperty to false.
            isClickOnProperty = false;
        }

        public virtual void OnTriggerStay2D(Collider2D collision)
        {
        }

        public virtual void OnTriggerExit2D(Collider2D collision)
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        /// <summary>
        /// Takes a delay in seconds; the base class ignores it.
        /// </summary>
        public virtual void PlayAnimation(float delayTime)
        {
        }

        //角色动画
        public virtual void RelatedAnimation()
        {
        }

        //点击事件
        public virtual void ClickOnProperty()
        {
        }

        //拖动事件
        public virtual void DragProperty()
        {
        }

        public virtual void ClickOnPropertyContinuity()
        {
        }

        public virtual void ClickOnPropertyAfterContact()
        {
        }

        public virtual void Reset()
        {
        }
    }
}
