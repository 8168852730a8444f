/*
 * Bridges Unity to Android ad code through JNI. Both banner methods share one cached handle to a
 * static Java class, created lazily on first use; the splash method instead calls a
 * string-returning method on the current activity and logs the result.
 */
using UnityEngine;

public static class AndroidADHelper
{
    static AndroidJavaClass adHelper;
    /// <summary>
    /// Creates the Java class handle on the first call and reuses it afterwards; callers skip their
    /// Java call when this returns false.
    /// </summary>
    static bool CheckInit()
    {
        if (adHelper == null)
        {
            adHelper = new AndroidJavaClass("com.zenrino.armagicbottle.ADHelper");
        }
        if (adHelper == null)
        {
            Debug.LogError("未找到 Android 端 ADHelper!");
        }
        return adHelper != null;
    }

    public static void ShowBannerAd()
    {
        if (!CheckInit())
            return;
        adHelper.CallStatic("showBannerAd");
    }
    public static void HideBannerAd()
    {
        if (!CheckInit())
            return;
        adHelper.CallStatic("hideBannerAd");
    }
    public static void ShowSplashAd()
    {
        try
        {
            // Reads the current activity through UnityPlayer; any failure here is caught and only
            // logged. Both wrappers are disposed on leaving, releasing their Java references.
            using AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            using AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
            // Calls a parameterless Java method on the activity; the returned string is logged at
            // error level.
            string str = jo.Call<string>("test");
            Debug.LogError(str);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.Message);
        }
    }
}
