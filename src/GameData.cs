/// <summary>
///     初始场景阶段类型
/// </summary>
public enum StageType
{
    Normal,

    ChangeCloth,

    Branch
}

/// <summary>
///     提示形状
/// </summary>
public enum TipShapType
{
    /// <summary>
    /// Order matches the hint shapes None, Square, Circle. Stored values depend on the position of
    /// each member.
    /// </summary>
    None,

    Square,

    Circle
}
