/*
 * A clickable music toggle. Start takes sprites, clip and texts for the current piano type, then
 * subscribes so that isPlaying drives the audio source, sprite and text color, and Unlock shows or
 * hides the lock label. A click while locked opens the unlock dialog for this item through
 * GameDate; once unlocked, a click flips playback. Unlock state is read from GameDate by
 * SetUnlock, which also stores a settled value when the stored one is 2.
 */
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using UnityEngine.EventSystems;
using System.Collections.Generic;
using System.Linq;

public class tooglePlayMusic : MonoBehaviour, IPointerClickHandler
{
    public Text description;
    public Sprite on, off, lockstat;
    public Color defColor;
    public Color selColor;
    public GameObject textONOFF;
    public bool notUnlocked=false;
    
    public  ReactiveProperty<bool> isPlaying = new ReactiveProperty<bool>(false);
    public CompositeDisposable dispPlaying = new  CompositeDisposable();
    public ReactiveProperty<bool> Unlock = new ReactiveProperty<bool>(false);
    
    [SerializeField]
    public List<sprites> changedSPList;
    public bool needLock=true;

    public string NameObject;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (!Unlock.Value)
        {
            // NameObject, set in SetParametrs to the clip name, is the stored unlock key;
            // gameObject.name lets Unlocker find this object again.
            GameDate.inst.UnlockerWin.Init(NameObject,gameObject.name);
        }
        else
        {
            isPlaying.Value = !isPlaying.Value;
        }
    }

    void OnEnable()
    {
        GetComponent<AudioSource>().Stop();
    }
    void Start()
    {
        AudioSource sourse = GetComponent<AudioSource>();
        Image img = GetComponent<Image>();

        // This runs before the subscriptions, and ReactiveProperty sends its current value on
        // subscribe, so the off state is applied at once with the sprites and colors set here.
        SetParametrs(GlobalObserver.inst.pType);

        isPlaying
            .Subscribe(status =>
            {
                if (status)
                {
                    sourse.Play();
                    img.sprite = on;
                    description.color = selColor;
                }
                else
                {
                    sourse.Stop();
                    img.sprite = off;
                    description.color = defColor;
                }
            })
            .AddTo(dispPlaying);

        Unlock
            .Subscribe(b =>
            {
                textONOFF.SetActive(!b);
            })
            .AddTo(dispPlaying);
         


        // With needLock false, the item counts as unlocked without consulting GameDate.
        if (needLock)
        {
           
            SetUnlock();
   
        }
       
        else
        {
            Unlock.Value = true;
        }
    }

    void OnDisable()
    {
        GetComponent<AudioSource>().Stop();
        
        // The subscriber stops playback and resets the sprite; the subscriptions stay for the
        // next enable, as Start runs only once, and are released at destroy.
        isPlaying.Value = false;
    }
    void OnDestroy()
    {
        // Releases both subscriptions, which are kept across disable and enable.
        dispPlaying.Dispose();
    }
    void Update()
    {
       
    }
    public void SetUnlock()
    {
        // Values 0 and 1 are copied as they are; 2 is replaced by a stored value chosen from
        // notUnlocked; any other value leaves Unlock unchanged.
        switch (GameDate.inst.GetUnlock(NameObject))
        {
            
            case 0:
                Unlock.Value = false;
                break;
            case 1:
                Unlock.Value = true;
                break;
            case 2:
                ///ставим локед
                Unlock.Value = !notUnlocked;
                // Unlocked is stored as 1 and locked as 0.
                GameDate.inst.Setunlock(NameObject, Unlock.Value ? 1 : 0);
                break;
        }
    }
    void SetParametrs(TypePiano _type)
    {
        // The first entry whose pType equals the current piano type supplies every value below.
        sprites entry = changedSPList.FirstOrDefault(t => t.pType == _type);

        AudioSource sourse = GetComponent<AudioSource>();
        GetComponent<Image>().sprite = entry.Statical;
        off = entry.Statical;
        on = entry.Pressed;
        sourse.clip = entry.clip;
        description.text = entry.Name;
        // isLock feeds notUnlocked, which decides the stored state when GameDate returns 2.
        notUnlocked = entry.isLock;
        // The clip name becomes the unlock key used by GameDate and the dialog.
        NameObject = entry.clip.name;
        defColor = entry.textDefaultColor;
        selColor = entry.textSelectedColor;
    }
}
/// <summary>
/// One piano-type variant of a toggle's look, sound and label, listed in changedSPList.
/// </summary>
[System.Serializable]
public class sprites
{
    public TypePiano pType;
    public Sprite Pressed;
    public Sprite Statical;
    public AudioClip clip;
    public Color textDefaultColor;
    public Color textSelectedColor;

    public string Name;
    public bool isLock=true;
}
