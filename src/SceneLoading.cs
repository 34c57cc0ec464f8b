/*
 * Waits one frame, then loads PlayPiano or MainPiano as SelectUI.PlayMode decides, copying the
 * load progress into loadingBar each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SceneLoading : MonoBehaviour {
    public Image loadingBar;
	IEnumerator Start () {
        yield return new WaitForEndOfFrame();

        AsyncOperation async = SceneManager.LoadSceneAsync(SelectUI.PlayMode.Value ? "PlayPiano" : "MainPiano");

        while (!async.isDone)
        {
            loadingBar.fillAmount = async.progress;
            yield return null;
        }
    }
}
