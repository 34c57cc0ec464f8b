/*
 * On a Button click or an Escape key release, plays a click, notifies the ad controller and loads
 * the scene at build index Index.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class BackHandler : MonoBehaviour {

    public int Index;


	void Start ()
	{
		GetComponent<Button>().onClick.AddListener(Back);
	}

	private void Back()
	{
		soundLibrary.Click();
		AdMobController.Instance.SceneLoading();
		SceneManager.LoadScene(Index);
	}

	void Update ()
	{
		if (Input.GetKeyUp(KeyCode.Escape))
		{
			Back();
		}
	}
}
