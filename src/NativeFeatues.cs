/*
 * Bridges to a native Android helper class through AndroidJavaClass. The first instance to wake
 * becomes inst, keeps itself across scenes and hands the current Unity activity to the helper
 * through SetContext; later instances destroy their GameObjects. Each public method then forwards
 * to a static Java method with fixed arguments.
 */
using UnityEngine;

public class NativeFeatues : MonoBehaviour
{
    /// <summary>
    /// Static, and set only by the first Awake, so the null checks below skip every call until that
    /// Awake has run.
    /// </summary>
    private static AndroidJavaClass nativeJavaClass = null;

    public static NativeFeatues inst;

    void Awake() {
        if (inst == null) {
            inst = this;
            DontDestroyOnLoad(this.gameObject);
            nativeJavaClass = new AndroidJavaClass("ozgurgorgulu.unitydeviceinfoplugin.Native");
            AndroidJavaClass player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject act = player.GetStatic<AndroidJavaObject>("currentActivity");
            nativeJavaClass.CallStatic("SetContext", act);
        }
        else {
            Destroy(this.gameObject);
        }
    }

    public void ShowShortToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            // The last argument is false here and true in ShowLongToast; that argument is the only
            // difference between the two methods.
            nativeJavaClass.CallStatic("ShowToast", mes, false);
        }
    }

    public void ShowLongToast(string mes)
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowToast", mes, true);
        }
    }

    public void ShowAlertDialog()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("ShowAlertDialog", "This is alert dialog title.", "Sample message", "Dismiss", true);
        }
    }

    public void Share()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("Share", "This is shared text.", "Example share intent");
        }
    }

    public void OpenCamera()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("OpenCamera");
        }
    }

    public void SendNotification()
    {
        if (nativeJavaClass != null)
        {
            nativeJavaClass.CallStatic("SendNotification", "Notification title", "Notification content");
        }
    }
}
