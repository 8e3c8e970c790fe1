/*
 * Drives one usable prop on top of the Trigger base. Init locks props whose unlock condition is an
 * ad or a mini-game. A locked click posts an ad request. An unlocked click creates a trigger box
 * and pointer at the body point that matches the object's name. Entering a trigger parks the prop
 * on that collider. Event callbacks then unlock, recycle or pool it. Recycling destroys, restores
 * or swaps the prop according to its callback type and removes the target area. Listeners live
 * only while the object is enabled, and disabling also destroys it.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using Spine.Unity;
using Spine;
using ZendaRa;
using ZendaRa.StrategyGameKit;
using DG.Tweening;

public class Property : Trigger
{
    #region Private Fields

    private string clickAnimationName;
    private string dragAnimationName;
    private string linkageAnimationName;
    /// <summary>
    /// Set from animationParameter for Duration props only.
    /// </summary>
    private float animationTime;
    /// <summary>
    /// Captured in Start; Reset and RecyclingProperty tween the prop back here.
    /// </summary>
    private Vector3 initPosition;
    private GameObject targetObject;
    private int animationIndex;
    private float time;
    /// <summary>
    /// Once BackToScale sets this on trigger entry, the pulse tween loop stops at its next
    /// completion.
    /// </summary>
    private bool isClick;

    private SkeletonAnimation skeletonAnimation;
    private CharacterPartControl characterPartControl;
    /// <summary>
    /// Last collider entered; ClickOnPropertyAfterContact drives its CharacterTriggerBox.
    /// </summary>
    private GameObject linkageObject;
    /// <summary>
    /// Kept between lookups, so a name with no match returns the previous result, or null on the
    /// first call.
    /// </summary>
    private Transform targetTransform;
    #endregion

    #region Public Fields

    /// <summary>
    /// Only the first entry is played while the prop is held in the trigger area.
    /// </summary>
    public List<string> contactAnimationNameList = new List<string>();
    public GameObject HideObject;
    public GameObject videoIconObject;
    /// <summary>
    /// 使用前 
    /// </summary>
    public GameObject beforeUsed;
    /// <summary>
    /// 使用后
    /// </summary>
    public GameObject afterUsed;
    #endregion
    /// <summary>
    /// Created with the target area; removed on trigger entry for non-Repeat props, or on Recover.
    /// </summary>
    GameObject Pointer;
    #region Unity messages

    /// <summary>
    /// Each AddListener here pairs with a RemoveListener in OnDisable, so only enabled props
    /// receive these events.
    /// </summary>
    private void OnEnable()
    {
        Singleton<XJEventManager>.Instance.AddListener("CallBack", CallBack);
        Singleton<XJEventManager>.Instance.AddListener("PropertyAnimationOver", Recycle);
        Singleton<XJEventManager>.Instance.AddListener("UnlockProperty", UnlockProperty);
    }

    private void OnDisable()
    {
        Singleton<XJEventManager>.Instance.RemoveListener("CallBack", CallBack);
        Singleton<XJEventManager>.Instance.RemoveListener("PropertyAnimationOver", Recycle);
        Singleton<XJEventManager>.Instance.RemoveListener("UnlockProperty", UnlockProperty);
        // Disabling ends the prop's life: the object is destroyed right after it unsubscribes.
        Destroy(gameObject);
    }

    private void Start()
    {
        initPosition = transform.position;
        // Taken from game data, because CreateTargetArea and RecyclingProperty place the prop
        // relative to this character.
        character = GameData.Instance.dataUnion.mainCharacter;

        if (skeletonAnimation == null)
        {
            skeletonAnimation = GetComponent<SkeletonAnimation>();
        }

        if (characterPartControl == null)
        {
            // The main character must carry CharacterPartControl, since GetTargetTransform reads
            // its body points.
            characterPartControl = character.GetComponent<CharacterPartControl>();
        }
    }
    #endregion

    #region  Public Methods

    public override void Init(PropertyData property)
    {
        base.Init(property);
        // Locking runs after base.Init and reads UnlockConditionType.
        Locking();
    }

    /// <summary>
    /// 判断道具解锁条件是否为广告或小游戏， 如果是则将道具锁定
    /// </summary>
    private void Locking()
    {
        // Values not listed leave both the lock flag and the icon as they are.
        switch (UnlockConditionType)
        {
            case UnlockConditionType.None:
                videoIconObject.SetActive(false);
                break;
            case UnlockConditionType.Advertisement:
            case UnlockConditionType.MiniGame1:
            case UnlockConditionType.MiniGame2:
                isLocked = true;
                videoIconObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 初始化动画名
    /// </summary>
    private void InitAnimationName()
    {
        if (isPlayClickAnimation)
        {
            // Names are propertyName plus a fixed suffix, e.g. Clip_Click.
            clickAnimationName = propertyName + "_Click";
        }

        if (isPlayDragAnimation)
        {
            dragAnimationName = propertyName + "_Drag";
        }

        switch (ContactAnimationType)
        {
            case ContactAnimationType.Once:
                contactAnimationNameList.Add(propertyName + "_ContactAnimation1");
                break;
            case ContactAnimationType.Duration:
                contactAnimationNameList.Add(propertyName + "_ContactAnimation1");
                // Invariant culture makes "1.5" parse as 1.5 in any locale.
                animationTime = float.Parse(animationParameter, CultureInfo.InvariantCulture);
                break;
            case ContactAnimationType.Repeat:
                // Repeat names are numbered from 0, so a parameter of 3 adds _ContactAnimation0 to
                // 2, while Once and Duration use suffix 1.
                for (int i = 0; i < int.Parse(animationParameter); i++)
                {
                    contactAnimationNameList.Add(propertyName + "_ContactAnimation" + i);
                }
                break;
        }

        if (isLinkage)
        {
            linkageAnimationName = propertyName + "_Linkage";
        }
    }

    private void EnterBranchStage()
    {
        Singleton<XJEventManager>.Instance.PostNotification("EnterBranchStage", this, new EnterBranchStageEventArgs(branchStage));
    }

    /// <summary>
    /// 回收道具，若没有重复使用，则删除道具
    /// </summary>
    public void RecyclingProperty()
    {
        // Shrinks the collider from the 3 by 3 size set on trigger entry before the prop is
        // handled by callback type.
        gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.1f);
		switch (CallBackType)
        {
            case CallBackType.Destroy:
                Destroy(gameObject);
                break;
            // ChangeIcon and Recover both reset rotation, restore HideObject's scale and return to
            // initPosition under the character. ChangeIcon also swaps the before/after visuals for
            // the prop named Pier, while Recover removes the pointer.
            case CallBackType.ChangeIcon:
                transform.DORotate(new Vector3(0, 0, 0), 0.1f);
                HideObject.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                transform.DOMove(initPosition , 0.5f);
                transform.SetParent(character.transform);
                if (propertyData.name=="Pier")
                {
                    beforeUsed.SetActive(false);
                    afterUsed.SetActive(true);
                }
                
                break;
            case CallBackType.Recover:
                transform.DORotate(new Vector3(0, 0, 0), 0.1f);
                HideObject.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
                transform.SetParent(character.transform);
                transform.DOMove(initPosition, 0.5f);
                Destroy(Pointer);
                break;
        }
        // The target area is removed in every case, together with any pointer parented to it.
        Destroy(targetObject);

        if (isLastProperty)
        {
            // The last prop also has the scene manager remove the branch-stage objects.
            GameSceneManager.instance.DeleteBrancheStageObject();
        }
    }
   
    /// <summary>
    /// 实例下一个道具的出现起始位置
    /// </summary>
    public void SetCurrentUsingPropertyIndex()
    {
        GameSceneManager.instance.SetCurrentPropertyIndex();
    }
    /// <summary>
    /// 生成自定义目标触发区
    /// </summary>
    void CreateTargetArea()
    {
        // The box is a trigger with a gravity-free Rigidbody2D, so trigger callbacks fire without
        // the object falling.
        targetObject = new GameObject();
        targetObject.AddComponent<BoxCollider2D>();
        targetObject.AddComponent<Rigidbody2D>();
        targetObject.AddComponent<CharacterTriggerBox>();
        targetObject.GetComponent<BoxCollider2D>().isTrigger = true;
        // targetArea holds width|height, so "1.5|2" gives a 1.5 by 2 box.
        targetObject.GetComponent<BoxCollider2D>().size = new Vector2(float.Parse(targetArea.Split('|')[0], CultureInfo.InvariantCulture), float.Parse(targetArea.Split('|')[1], CultureInfo.InvariantCulture));
        targetObject.GetComponent<Rigidbody2D>().gravityScale= 0;
        // Position and parent come from the body point matched by the GameObject's name, not by
        // propertyName.
        targetObject.transform.position = GetTargetTransform(gameObject.name).position;
        targetObject.transform.SetParent(GetTargetTransform(gameObject.name));
        GameObject pointer = Resources.Load("Prefab/Property/Pointer") as GameObject;
        Pointer = Instantiate(pointer);
        // The pointer sits 0.8 units right of the point and moves with the target area.
        Pointer.transform.position = GetTargetTransform(gameObject.name).position+new Vector3(0.8f,0,0);
        Pointer.transform.SetParent(targetObject.transform);
    }

    /// <summary>
    /// 点击道具，检查道具状态
    /// </summary>
    public override void ClickOnProperty()
    {
        base.ClickOnProperty();

        // A locked prop only posts PlayAds with its name; an UnlockProperty event carrying the
        // same name clears the lock.
        if (isLocked)
        {
            Singleton<XJEventManager>.Instance.PostNotification("PlayAds", this, new PropertyName(propertyName));
            return;
        }

        // The target area is made once per prop, on the first unlocked click.
        if (!isCreateTargetArea)
        {
            CreateTargetArea();
            isCreateTargetArea = true;
        }

        // Repeat props already inside the area replay the contact animation on each click.
        if (ContactAnimationType == ContactAnimationType.Repeat && isInTriggerArea)
        {
            ClickOnPropertyAfterContact();
        }
    }

    public override void ClickOnPropertyContinuity()
    {
        base.ClickOnPropertyContinuity();

        // While the prop is held inside the area, its skeleton plays the first contact animation.
        if (isClickOnProperty && isInTriggerArea)
        {
              GetComponent<SkeletonAnimation>().AnimationName = contactAnimationNameList[0];
        }
    }

    public override void ClickOnPropertyAfterContact()
    {
        base.ClickOnPropertyAfterContact();
        // Clicks are ignored until the character's current animation ends; the flag is cleared
        // before the next one starts, so clicks cannot stack.
        if (!character.IsFinishAnimation)
        {
            return;
        }

        character.IsFinishAnimation = false;
        linkageObject.GetComponent<CharacterTriggerBox>().PlayCharacterContactAnimation();
    }

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        base.OnTriggerEnter2D(collision);
        // Repeat props keep the pointer for later clicks, while other props drop it on first
        // contact.
        if (ContactAnimationType != ContactAnimationType.Repeat)
        {
            Destroy(Pointer);
        }
        // Stops the pulse, then snaps the prop onto the collider: HideObject is hidden, the prop
        // tweens to the collider and becomes its child, and its own collider grows to 3 by 3.
        BackToScale();
        ShowPropertyMonitor();
        isInTriggerArea = true;
        linkageObject = collision.gameObject;
        HideObject.transform.localScale = Vector3.zero;
        transform.DOMove(collision.transform.position, 0.2f);
        transform.SetParent(collision.transform);
        GetComponent<BoxCollider2D>().size = new Vector2(3, 3);
    }

    private void ShowPropertyMonitor()
    {
        Singleton<XJEventManager>.Instance.PostNotification("PropertyEnter", this, new PropertyName(propertyName));
    }

    public override void Reset()
    {
        base.Reset();
        transform.DOMove(initPosition, 0.2f);
    }

    /// <summary>
    /// 播放联动动画，回收道具
    /// </summary>
    public void PlayLinkageAnimation()
    {
        Debug.Log("播放联动动画");
        RecyclingProperty();
    }

    #endregion

    #region Private Methods

    private void PropertyEventFunc(TrackEntry trackEntry, Spine.Event e)
    {
        // Spine event names are matched by substring: event_Linkage recycles the prop, and
        // event_RepeatClick also moves on to the next property index.
        string eventName = e.Data.name;

        if (eventName.Contains("event_Linkage"))
        {
            RecyclingProperty();
        }

        if (eventName.Contains("event_RepeatClick"))
        {
            RecyclingProperty();
            SetCurrentUsingPropertyIndex();
        }
    }

    private void CallBack(object sender, System.EventArgs args)
    {
        // Any CallBack notification returns every enabled prop to the pool, whoever sent it.
        ResourceManager.Instance.ReturnObjectToPool(gameObject);
    }
    private void Recycle(object sender, System.EventArgs args)
    {
        // The args must be a PropertyName; only the prop with the matching name reacts.
        PropertyName propertyName = (PropertyName)args;
        string name = propertyName.Name;

        if (name == this.propertyName)
        {
            // Props with a branch stage other than "-1" announce the branch first and do not
            // advance the property index.
            if (branchStage != "-1")
            {
                EnterBranchStage();
                RecyclingProperty();
            }
            else
            {
                RecyclingProperty();
                SetCurrentUsingPropertyIndex();
            }
        }
    }

    private void UnlockProperty(object sender, System.EventArgs args)
    {
        PropertyName propertyName = (PropertyName)args;
        string name = propertyName.Name;

        if (name == this.propertyName)
        {
            videoIconObject.SetActive(false);
            isLocked = false;
        }
    }

    private Transform GetTargetTransform(string name)
    {
        // Maps the GameObject's name to one of the character's body points; names not listed fall
        // to default.
        switch (name)
        {
            case "LinkageProperty":
            case "Clip":
            case "Scissors":
            case "Ptweezers":
            case "diaper":
            case "Scope":
            case "Thermometer":
                targetTransform = characterPartControl.LinkagePoint;
                break;
            case "Cpaste":
            case "Atape":
            case "Tape":
            case "Bbultrasonic":
                targetTransform = characterPartControl.HeadPoint;
                break;
            case "Fbottle":
            case "Omachine":
                targetTransform = characterPartControl.MousePoint;
                break;
            case "Bneedle":
            case "Tbultrasonic":
            case "Mbox":
                targetTransform = characterPartControl.RighthandPoint;
                break;
            case "Alcotton":
            case "Bottle":
            case "Bloodneedle":
            case "Bblanket":
            case "Escale":
            case "Tpowder":
            case "Rgloves":
            case "Electrocardiogram":
                targetTransform = characterPartControl.UpperBodyPoint;
                break;
            case "Tube":
                targetTransform = characterPartControl.LeftArmPoint;
                break;
            case "Syringe":
                targetTransform = characterPartControl.RightArmPoint;
                break;
            case "Bpi":
            case "Toy":
            case "Bandage":
            case "Pier":
            case "Scalpel":
            case "Tneedle":
            case "Oneedle":
            case "Mneedle":
                targetTransform = characterPartControl.LefthandPoint;
                break;
            case "Blanket":
                targetTransform = characterPartControl.LeftLegPoint;
                break;
            default:
                break;
        }
        return targetTransform;
    }

    /// <summary>
    /// 执行变大缩小的动画
    /// </summary>
    public void TweenChangeToBig()
    {
        // Pulses between scale 1 and 0.8 over 0.8 seconds each way, with each completion starting
        // the other until isClick is set.
        var tween = transform.DOScale(1f, 0.8f);
        tween.OnComplete(() =>
        {
            if (!isClick)
            {
                TweenChangeToSmall();
            }
        });
    }

    /// <summary>
    /// 执行变大小的动画
    /// </summary>
    private void TweenChangeToSmall()
    {
        var tween = transform.DOScale(0.8f, 0.8f);
        tween.OnComplete(() =>
        {
            if (!isClick)
            {
                TweenChangeToBig();
            }
        });
    }

    private void BackToScale()
    {
        isClick = true;
    }
    #endregion
}
