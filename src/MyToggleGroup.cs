using UnityEngine.UI;

/// <summary>
/// MyToggle 所在的组：同一时间只有一个选中（由 ToggleGroup 完成）
/// </summary>
public class MyToggleGroup : ToggleGroup
{
}
