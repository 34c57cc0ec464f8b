/*
 * Keeps a button's item locked until a stored PlayerPrefs flag or a finished ad unlocks it.
 * Locking disables the child Toggle and switches persistent onClick listeners off; unlocking hides
 * the lock image, re-enables the Toggle and sets those listeners to RuntimeOnly.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using UniRx;

[RequireComponent(typeof(Button))]
public class Item : MonoBehaviour
{
    public Image _lock;
    public bool subscribeOnMono;
    public string item;

    private Action<bool> Unlock;
    private Action Lock;

    void Awake()
    {
        Lock = () =>
        {
            gameObject.GetComponentInChildren<Toggle>().interactable = false;
            SetPersistentListenerState(UnityEngine.Events.UnityEventCallState.Off);
        };

        Unlock = (__) =>
        {
            _lock.gameObject.SetActive(false);
            gameObject.GetComponentInChildren<Toggle>().interactable = true;
            SetPersistentListenerState(UnityEngine.Events.UnityEventCallState.RuntimeOnly);
        };

        if (subscribeOnMono)
        {
            // The GameObject name becomes the PlayerPrefs key, and it must be set before Subscribe
            // reads it.
            item = gameObject.name;
            Subscribe();
        }
    }

    public void Subscribe()
    {
        // Lock runs on subscription. StartWith then emits true if the flag is saved or the lock
        // image is already hidden. Each click shows the ad, and a Finished result saves the flag
        // and emits true. Only the first true reaches Unlock.
        GetComponent<Button>().OnClickAsObservable()
            .Do(_ => AdPopup.Show())
            .SelectMany(__ => AdPopup.Result.Take(1).Where(r => r == ShowResult.Finished)
                .Do(_ => PlayerPrefs.SetInt(item, 1)).Select(_ => true)
            ).StartWith(PlayerPrefs.GetInt(item, 0) == 1 || !_lock.gameObject.activeSelf)
            .DoOnSubscribe(Lock)
            .Where(unlock => unlock).Take(1)
            .Subscribe(Unlock);
    }

    private void SetPersistentListenerState(UnityEngine.Events.UnityEventCallState state)
        => Observable.Range(0, GetComponent<Button>().onClick.GetPersistentEventCount())
        .Subscribe(i => GetComponent<Button>().onClick.SetPersistentListenerState(i, state))
        ;
}
