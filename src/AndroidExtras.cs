using UnityEngine;

#if UNITY_ANDROID

public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type) { }
}

public class AndroidExtras : MonoBehaviour {
	void OnEnable()
	{
		UnityAndroidExtras.onAlertViewButtonClicked += onAlertButtonClicked;
		UnityAndroidExtras.onAlertViewNegativeButtonClicked += onAlertNegativeButtonClicked;
	}

	void OnDisable()
	{
		UnityAndroidExtras.onAlertViewButtonClicked -= onAlertButtonClicked;
		UnityAndroidExtras.onAlertViewNegativeButtonClicked -= onAlertNegativeButtonClicked;
	}

    void Start () {
		UnityAndroidExtras.instance.Init ();
	}
	
	void Update () {
				
	}

	public void showToast(string text)
	{
		UnityAndroidExtras.instance.makeToast(text, 1);
	}

	public void showAlertDialog(string alertText, string okText)
	{
		UnityAndroidExtras.instance.alert(alertText, okText);
	}

	public void showAlertDialog(string alertText, string okText, string cancelText)
	{
		UnityAndroidExtras.instance.alert(alertText, okText, cancelText);
	}

	public void onAlertButtonClicked ()
	{
		Debug.Log ("positive clicked");
	}

	public void onAlertNegativeButtonClicked ()
	{
		Debug.Log ("negative clicked");
	}

}
#endif
