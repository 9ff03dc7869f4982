/*
 * Wraps Android's vibrator service through JNI. The static fields fetch Unity's current activity
 * and its "vibrator" system service when the class is first used. Each call forwards to vibrate or
 * cancel only while the Vibrate pref is on, with a missing key counting as on.
 */
using UnityEngine;

public class Dradetix_Vibration : MonoBehaviour {
    public static AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
    public static AndroidJavaObject currentActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    public static AndroidJavaObject vibrator = currentActivity.Call<AndroidJavaObject>("getSystemService", "vibrator");

    public static void Vibrate()
    {
        if (isAndroid())
        {
            if (isSetOn())
            {
                vibrator.Call("vibrate");
            }
        }
    }

    public static void Vibrate(long milliseconds)
    {
        if (isAndroid())
        {
            if (isSetOn())
            {
                // Passes the duration as a Java long to vibrate(long).
                vibrator.Call("vibrate", milliseconds);
            }
        }
    }

    public static void Vibrate(long[] pattern, int repeat)
    {
        if (isAndroid())
        {
            if (isSetOn())
            {
                // Follows Android's pattern form: alternating off and on durations in
                // milliseconds, with repeat as the index to loop from and -1 for no repeat.
                vibrator.Call("vibrate", pattern, repeat);
            }
        }
    }

    public static bool HasVibrator()
    {
        return isAndroid();
    }

    public static void Cancel()
    {
        if (isAndroid())
        {
            if (isSetOn())
            {
                // Cancel is gated by the pref too, so with vibration off this call does nothing.
                vibrator.Call("cancel");
            }
        }
    }

    static bool isAndroid()
    {
        return true;
    }
    static bool isSetOn()
    {
        // Any positive stored value counts as on.
        int isVib = PlayerPrefs.HasKey("Vibrate") ? PlayerPrefs.GetInt("Vibrate") : 1;
        return isVib > 0;
    }
}
