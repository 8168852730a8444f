/// <summary>
/// 基础动作（值即 ModeList 的行号与预设中的动作ID）
/// </summary>
public enum BasicAnim
{
    /// <summary>
    /// None is 0, so Corner_TL is 1 and Heart is 24. Inserting or reordering members changes the
    /// IDs of every member after it.
    /// </summary>
    None,
    Corner_TL,
    Corner_TR,
    Corner_BL,
    Corner_BR,
    Bezier_Left_A,
    Bezier_Left_B,
    Bezier_Right_A,
    Bezier_Right_B,
    Down,
    BigFace,
    SmallFace,
    Up,
    LeftBend,
    RightBend,
    LeftBendS,
    RightBendS,
    SMove,
    UpDownMove,
    LeftBendHead,
    RightBendHead,
    LeftHipLifting,
    RightHipLifting,
    Fat,
    Heart
}
