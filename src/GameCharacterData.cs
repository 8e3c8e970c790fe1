/// <summary>
///     物件类型
/// </summary>
public enum TriggerType
{
    /// <summary>
    ///     只能点击一次
    /// </summary>
    TouchOnce,

    /// <summary>
    ///     值由层级结构中的过去属性而定（非策划所知）
    /// </summary>
    TouchContinuation,

    /// <summary>
    ///     可以无限点击
    /// </summary>
    Click
}

/// <summary>
///     是否带有提示圆圈
/// </summary>
public enum HintType
{
    None, //无提示

    Cricle, //圆形提示

    Square //矩形提示
}

/// <summary>
///     回调类型
/// </summary>
public enum CallBackType
{
    /// <summary>
    /// Recover does nothing to the object once handling finishes.
    /// </summary>
    Recover, //不做处理

    Destroy, //使组件失效

    ChangeIcon //「触控」图标变换下一张成「点击」图标
}

public enum UnlockType
{
    None,

    WatchVideo,

    Game1,

    Game2
}

/// <summary>
///     解锁条件类型
/// </summary>
public enum UnlockConditionType
{
    /// <summary>
    /// With None, tapping plays the click animation right away. The other values first show a
    /// prompt.
    /// </summary>
    None, //点击『触屏』角色立刻显现「点击」动画

    Advertisement, //当用户点击『触屏』，角色显示「点击图标」动画，出现弹窗“游戏初期角色不理人呢，要不要尝试看段视频HHHH”

    MiniGame1, //当用户点击『触屏』，角色显示「点击图标」动画，出现弹窗“游戏初期不玩游戏玩游戏”

    MiniGame2 //完成第一个小游戏，新的属性的『触屏』打开，完成第一个小游戏初期角色不理人呢，要不要解锁下一个连环的小游戏3
}

/// <summary>
///     角色动画类型：只满足调试点击的动画播放
/// </summary>
public enum ContactAnimationType
{
    /// <summary>
    /// Once stops on the last frame and allows no repeat taps. Duration and Repeat allow repeat
    /// taps.
    /// </summary>
    Once, //播完暂停在最后一帧，无连点

    Duration, //跟随动画时长，暂停在最后一帧，自带连点

    Repeat //循环播放，自带连点
}
