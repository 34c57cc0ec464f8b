/*
 * Drives one on-screen piano key. Pointer enter starts its AudioSource and shows the pressed
 * sprite. Pointer exit restores the normal sprite and lets Update fade the volume out before
 * stopping. In Start, the sprites and looping flag come from the spList entry whose pType matches
 * GlobalObserver.inst.pType. Each key that starts a sound is published on the static press
 * subject, and Press, Release and Reset change only the key's look.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UniRx;
using UniRx.Triggers;

public class AudioPlay : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
    {
        [System.NonSerialized] [HideInInspector] public AudioSource played;
        [System.NonSerialized] [HideInInspector] public Image image;
        public RectTransform rectPoint;
        public RectTransform ParantRect;
        [System.NonSerialized] [HideInInspector] public Camera MainCam;

        [SerializeField] public List<ImageTYpe> spList;
        public Sprite Pressed, normal;

        public bool isenabled;
        public bool needLoop;
        /// <summary>
        /// Counts the pointers over the key; only the 0 to 1 and 1 to 0 changes act, so a second
        /// finger sliding on does not restart the sound.
        /// </summary>
        private int tap;
        /// <summary>
        /// Static, so one stream serves every key; subscribers receive the instance whose sound
        /// just started.
        /// </summary>
        public static UniRx.Subject<AudioPlay> press = new UniRx.Subject<AudioPlay>();
        [System.NonSerialized] [HideInInspector] bool isPointerUp;
        [System.NonSerialized] [HideInInspector] public float[] samples;

        public Material material;
			
			/// <summary>
			/// Volume each Play starts from, which undoes any fade left over from the last release.
			/// </summary>
			[System.NonSerialized]
			[HideInInspector]
			public float volume = 0.7f;
			
			private Sprite sprite {
				set {
					image.sprite = value;
				}
			}


    void Awake()
    {
        played = GetComponent<AudioSource>();
        image = GetComponent<Image>();
    }

    void Start()
    {
        SetParametrs(GlobalObserver.inst.pType);
        sprite = normal;
    }

    void SetParametrs(TypePiano val)
    {
        var el = spList.FirstOrDefault(v => v.pType == val);
        Pressed = el.pressedSP;
        normal = el.SP;
        needLoop = el.needLoop;

    }


    void OnEnable()
        {
            if (played != null && played.isPlaying)
                played.Stop();
            StartCoroutine(CoroBool());
        }

        void OnDisable()
        {
            StopAllCoroutines();
            isenabled = false;
            if (played != null && played.isPlaying)
                played.Stop();
            sprite = normal;
        }

        /// <summary>
        /// Enabling waits one frame, so enter events in the same frame the key is enabled are
        /// ignored.
        /// </summary>
        private IEnumerator CoroBool()
        {
            yield return null;
            isenabled = true;
        }


        public void OnPointerDown(PointerEventData eventData)
        {
        }

        public void OnPointerEnter(PointerEventData eventData)
        {
            tap++;
            if (tap != 1)
            {
                return;
            }



            // Cleared before the enabled checks, so a running fade stops even when no new sound
            // starts.
            isPointerUp = false;

            if (!isenabled)
                return;
            if (!played)
                return;

            if (played.isPlaying)
                played.Stop();
            // Loops only when the piano type asks for it and SelectUI.PlayMode is false.
            played.loop = needLoop && !SelectUI.PlayMode.Value;
            played.volume = volume;
            played.Play();

            sprite = Pressed;
            OnPointerEnterExt();
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            tap--;
            if (tap != 0)
            {
                return;
            }
            isPointerUp = true;
            sprite = normal;
        }

        void Update()
        {
            if (isPointerUp && played != null)
            {
                // Exponential fade: with TimeDebuf 10 and a 0.016 s frame, the factor is 0.16, so
                // 0.7 becomes about 0.588. At 0.01 or less the sound stops and fading ends.
                played.volume = Mathf.Lerp(played.volume, 0, Time.deltaTime* ButtonObservHandler.inst.TimeDebuf);
                if (played.volume <= 0.01)
                {
                    played.volume = 0;
                    if (played.isPlaying)
                        played.Stop();

                    isPointerUp = false;
                }
            }
        }

        public void LoadSamples()
        {
            var source = GetComponent<AudioSource>();
            // Clip data is interleaved, so the length is frames times channels: 44100 stereo
            // frames give 88200 floats.
            samples = new float[source.clip.samples * source.clip.channels];
            source.clip.GetData(samples, 0);
        }

        public void Press()
        {
            // The sprite changes only under MIDIPlayer.playWorkaround, while the material is set
            // every time.
            if (MIDIPlayer.playWorkaround)
                sprite = Pressed;
            image.material = material;
        }

        public void Release()
        {
            if (MIDIPlayer.playWorkaround)
                sprite = normal;
            image.material = null;

        }

        public void Reset()
        {
            sprite = normal;
            image.material = null;
        }

        private void OnPointerEnterExt()
        {

            press.OnNext(this);
        }
    }

    [System.Serializable]
    public class ImageTYpe
    {
        public TypePiano pType;
        public Sprite SP;
        public Sprite pressedSP;
        public bool needLoop;

    }
