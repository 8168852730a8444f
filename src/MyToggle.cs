using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 带选中标记的Toggle：m_ChangeImage 显示是否选中；IsOn 设置状态但不触发 onValueChanged
/// </summary>
public class MyToggle : Toggle
{
    public Image m_ChangeImage; // 选中标记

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
            m_IsOn = value;
            UpdateImage();
        }
    }

    // m_ChangeImage may be assigned after the state was set, so the mark is also kept in step each frame.
    private void Update()
    {
        UpdateImage();
    }

    private void UpdateImage()
    {
        if (m_ChangeImage != null)
        {
            m_ChangeImage.enabled = m_IsOn;
        }
    }
}
