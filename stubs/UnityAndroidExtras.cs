// Stand-in for the Android toast/alert plugin that AndroidExtras calls (no device here): it prints
// what it would show; the alert's buttons, through IAlertViewListener, raise the plugin's events.
using System;
using UnityEngine;

public class UnityAndroidExtras : IAlertViewListener
{
    public static UnityAndroidExtras instance = new UnityAndroidExtras();
    public static event Action onAlertViewButtonClicked, onAlertViewNegativeButtonClicked;

    public void Init() { }
    public void makeToast(string text, int duration) => Debug.Log("toast: " + text);
    public void alert(string message, string okText) => Debug.Log($"alert: {message} [{okText}]");
    public void alert(string message, string okText, string cancelText) => Debug.Log($"alert: {message} [{okText}] [{cancelText}]");
    public void onAlertButtonClicked(string s) => onAlertViewButtonClicked?.Invoke();
    public void onAlertNegativeButtonClicked(string s) => onAlertViewNegativeButtonClicked?.Invoke();
}
