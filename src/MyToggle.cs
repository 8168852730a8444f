/*
 * A Toggle whose optional changeImage is enabled exactly when the toggle is on, kept in step by
 * every setter. isOn goes through Toggle's own setter with its events and group, while IsOn writes
 * the m_IsOn field directly.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 带选中标记的Toggle：m_ChangeImage 显示是否选中；IsOn 设置状态但不触发 onValueChanged
/// </summary>
public class MyToggle : Toggle
{
    [SerializeField]
    private Image changeImage;

    /// <summary>
    /// 选中标记（赋值时即按当前状态显示）
    /// </summary>
    public Image m_ChangeImage
    {
        get { return changeImage; }
        set
        {
            changeImage = value;
            UpdateImage();
        }
    }

    public override bool isOn
    {
        get { return base.isOn; }
        set
        {
            base.isOn = value;
            UpdateImage();
        }
    }

    /// <summary>
    /// 设置状态（不触发 onValueChanged，也不通知所在的组）
    /// </summary>
    public bool IsOn
    {
        get { return m_IsOn; }
        set
        {
            // Writing the field directly also skips Toggle's own graphic update, so only
            // changeImage reflects the new state.
            m_IsOn = value;
            UpdateImage();
        }
    }

    private void UpdateImage()
    {
        if (changeImage != null)
        {
            changeImage.enabled = m_IsOn;
        }
    }
}
