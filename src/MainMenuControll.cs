/*
 * Wires the main menu: the play button plays a click, notifies the ad controller and loads scene
 * index 1; the other button opens MoreGames_URL; Escape quits the app.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class MainMenuControll : MonoBehaviour {
    public Button _Do;
    public Button _More;
    public String MoreGames_URL = "market://search?q=pub:JalsaZo";

	void Start () {
        // Keeps the screen from dimming or locking while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        _Do.onClick.AddListener(() => {
            soundLibrary.inst.PlayClick();
            AdMobController.Instance.SceneLoading();
            SceneManager.LoadScene(1);
        });

        _More.onClick.AddListener(() => {
            soundLibrary.inst.PlayClick();
            Application.OpenURL(MoreGames_URL);
        });

    }

    void Update () {
        if (Input.GetKeyUp(KeyCode.Escape)) {
            Application.Quit();
        }
    }
}
