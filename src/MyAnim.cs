using UnityEngine;

/// <summary>
/// 生成跳舞物体及其特效
/// </summary>
public static class MyAnim
{
    /// <summary>
    /// 在 parent 下的 pos 处生成一个跳舞物体，初始化并开始跳舞（code：四个拍点的 BasicAnim ID，逗号分隔）
    /// </summary>
    public static GameObject Anim_Obj(Transform parent, AudioSource audio, string code, Texture2D tex, Vector2 pos, float scale)
    {
        // DanceContrl.Init reads the AudioSource from parent itself, so audio is not needed here.
        GameObject obj = GameObject.Instantiate(Resources.Load<GameObject>("Prefabs/Dancer"), parent);
        obj.GetComponent<RectTransform>().anchoredPosition = pos;
        obj.GetComponent<DanceContrl>().Init(parent, tex, code, scale);
        obj.GetComponent<DanceContrl>().PlayDance();
        return obj;
    }

    /// <summary>
    /// 烟花特效
    /// </summary>
    public static void Anim_Yanhua(DanceContrl dance)
    {
        AddEffect(dance, "Prefabs/Effect/Yanhua");
    }

    /// <summary>
    /// 春联特效
    /// </summary>
    public static void Anim_Chunlian(DanceContrl dance)
    {
        AddEffect(dance, "Prefabs/Effect/Chunlian");
    }

    // The effect covers the dancer's picture and is kept in AllEffects, so StopDance and ResetAllData remove it.
    private static void AddEffect(DanceContrl dance, string path)
    {
        GameObject effect = GameObject.Instantiate(Resources.Load<GameObject>(path), dance.transform);
        effect.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        effect.GetComponent<RectTransform>().sizeDelta = dance.image_bottle.GetComponent<RectTransform>().sizeDelta;
        dance.AllEffects.Add(effect);
    }
}
