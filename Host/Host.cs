// The host example: it does Unity's part. It builds in code the objects that each of the five
// scenes holds (no scene files), loads scene 0, runs frames and reads typed touches from standard
// input: tap, press, release, slide, escape, frames, show (see README).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Registers one build callback per scene with Engine and turns each typed command into touches,
/// slider values or a key press, followed by frames; the class must stay static because Add is an
/// extension method declared in it.
/// </summary>
public static class Host
{
    /// <summary>
    /// Instrument names in order: index i becomes (TypePiano)i in Keys and Music, and each name
    /// also prefixes the sprite names built from it, so reordering them changes which type each
    /// sprite belongs to.
    /// </summary>
    static readonly string[] Types = { "p1", "p2", "p3", "p4" };
    /// <summary>
    /// Tone lists cached by instrument number. Only slots 1 to 4 are ever filled and slot 0 stays
    /// null. Engine.Reset does not clear this cache, so later Boot calls reuse the same clips.
    /// </summary>
    static List<AudioClip>[] tones;

    public static void Main()
    {
        Boot();
        // Stops at the end of input or once a frame has set Engine.quit; quit is tested before
        // reading, so no further line is waited for after it is set.
        for (string line; !Engine.quit && (line = System.Console.ReadLine()) != null;) Command(line);
    }

    /// <summary>Registers the scenes, loads scene 0 and runs its first frame.</summary>
    public static void Boot()
    {
        Engine.Reset();
        Engine.AddScene(0, "menu", Menu);
        Engine.AddScene(1, "select", Select);
        Engine.AddScene(2, "loading", Loading);
        Engine.AddScene(3, "MainPiano", MainPiano);
        Engine.AddScene(4, "PlayPiano", PlayPiano);
        // LoadScene only marks scene 0 as pending. The first frame builds it and wakes it (Awake,
        // OnEnable) at its end, and the second frame runs Start and the first Update.
        SceneManager.LoadScene(0);
        Engine.Frame();
        Engine.Frame();
    }

    /// <summary>Runs one typed command; each ends with one frame (frames N with N).</summary>
    public static void Command(string line)
    {
        // Empty entries are dropped so that repeated spaces do not shift the words; a blank line
        // returns before any frame runs.
        var words = line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        var name = words.Length > 1 ? words[1] : "";
        var frames = 1;
        switch (words[0])
        {
            // tap sends down, enter, up, click and exit in that order; press and release split the
            // same sequence but leave out the click, so only tap reaches click handlers.
            case "tap": Touch(name, "deucx"); break;
            case "press": Touch(name, "de"); break;
            case "release": Touch(name, "ux"); break;
            case "slide":
                // Find only sees active objects. The third word is parsed with the invariant
                // culture, so 0.5 is read the same under any locale.
                if (GameObject.Find(name)?.GetComponent<Slider>() is Slider slider) slider.value = float.Parse(words[2], CultureInfo.InvariantCulture);
                else System.Console.WriteLine("no active slider " + name);
                break;
            // Engine.Frame clears keyUp at its end, so the escape is seen only by the frame this
            // command runs.
            case "escape": Input.keyUp = KeyCode.Escape; break;
            // frames 3 runs three frames instead of one, and frames 0 runs none.
            case "frames": frames = int.Parse(name); break;
            case "show": Show(); break;
            default: System.Console.WriteLine("unknown command " + words[0]); break;
        }
        // Every command, unknown ones and show included, ends with its frames; the loop stops
        // early as soon as a frame sets quit.
        for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame();
    }

    static void Touch(string name, string kinds)
    {
        if (!Engine.Touch(name, kinds)) System.Console.WriteLine("no active object " + name);
    }

    static void Show()
    {
        // Peak is reset after printing, so each show reports the loudest sample since the previous
        // show or Boot.
        System.Console.WriteLine($"scene {Engine.scene}, speaker peak {Engine.peak:0.###}");
        Engine.peak = 0;
        foreach (var g in Engine.objects.Where(g => g.activeInHierarchy))
        {
            var line = Path(g);
            if (g.GetComponent<Text>() is Text text) line += $" text \"{text.text}\"";
            if (g.GetComponent<Image>()?.sprite is Sprite sprite) line += " sprite " + sprite.name;
            if (g.GetComponent<Image>()?.material is Material material) line += " material " + material.name;
            // A missing component gives null here, and null compared with true or false is false,
            // so only a component that exists can mark the line locked.
            if (g.GetComponent<Selector>()?.isLock == true || g.GetComponent<tooglePlayMusic>()?.Unlock.Value == false
                || g.GetComponent<Selectable>()?.interactable == false) line += " locked";
            // In the audio stub, Play sets isPlaying only when the source has a clip, so a source
            // without a clip never shows as playing.
            if (g.GetComponents<AudioSource>().Any(a => a.isPlaying)) line += " playing";
            System.Console.WriteLine(line);
        }
    }

    /// <summary>
    /// Recurses up to the root, giving for example Popup/popup/do for the select scene's do button.
    /// </summary>
    static string Path(GameObject g) => g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;

    /// <summary>
    /// Scenes are built while Engine.building is set, so SetActive(false) here only records the
    /// flag; nothing is disabled or woken yet.
    /// </summary>
    static GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var g = new GameObject(name, parent?.transform);
        g.SetActive(active);
        return g;
    }

    /// <summary>
    /// During a scene build AddComponent does not wake the object, so set runs before Awake and the
    /// fields it fills are already visible there. Outside a build, an active object wakes inside
    /// AddComponent, before set runs.
    /// </summary>
    static T Add<T>(this GameObject g, System.Action<T> set = null) where T : Component, new()
    {
        var c = g.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static Sprite Sprite(string name) => new Sprite { name = name };
    /// <summary>
    /// 441 stereo frames at 44100 Hz, a hundredth of a second, left at the zeros that
    /// AudioClip.Create allocates.
    /// </summary>
    static AudioClip Silent(string name) => AudioClip.Create(name, 441, 2, 44100, false);

    static Text Label(GameObject g, string key)
    {
        g.Add<L18n>(l => l.key = key);
        return g.Add<Text>();
    }

    static Button Btn(string name, GameObject parent = null, string key = null, UnityAction click = null)
    {
        var g = Obj(name, parent);
        g.Add<Image>();
        if (key != null) Label(g, key);
        var button = g.Add<Button>();
        if (click != null) button.onClick.AddPersistentListener(click);
        return button;
    }

    /// <summary>A short stereo tone a key; the instruments differ by an overtone.</summary>
    static List<AudioClip> Tones(int instrument) => (tones ??= new List<AudioClip>[5])[instrument] ??= Enumerable.Range(1, 24).Select(k =>
    {
        // Phase step per frame for key k at 440·2^((k−22)/12) Hz: k 22 gives 440 Hz, k 1 about
        // 130.8 Hz and k 24 about 493.9 Hz.
        var step = 2 * System.Math.PI * 440 * System.Math.Pow(2, (k - 22) / 12.0) / 44100;
        var data = new float[22050 * 2];
        // i/2 is integer division, so both samples of a frame share one phase. The envelope
        // e^(−i/44100) falls to about 0.37 by the last sample. Dividing by 4 caps the peak at 0.5,
        // reached for instrument 1, whose overtone equals the fundamental.
        for (int i = 0; i < data.Length; i++)
            data[i] = (float)(System.Math.Exp(-i / 44100.0) * (System.Math.Sin(step * (i / 2)) + System.Math.Sin(instrument * step * (i / 2)) / instrument) / 4);
        var clip = AudioClip.Create("key" + k, 22050, 2, 44100, false);
        clip.SetData(data, 0);
        return clip;
    }).ToList();

    static void Menu()
    {
        var library = Obj("soundLibrary");
        library.Add<soundLibrary>(s =>
        {
            s.click = Obj("click", library).Add<AudioSource>(a => a.clip = Silent("click"));
            s.intro = Obj("intro", library).Add<AudioSource>(a => a.clip = Silent("intro"));
            s.p1 = Tones(1);
            s.p2 = Tones(2);
            s.p3 = Tones(3);
            s.p4 = Tones(4);
        });
        Obj("imageLibrary").Add<imageLibrary>(l => l.backGrounds = Types.Select(Sprite).ToList());
        Obj("ShowUnityAd").Add<ShowUnityAd>();
        var native = Obj("NativeFeatues").Add<NativeFeatues>();
        Obj("AdMobController").Add<AdMobController>();
        Obj("MainMenu").Add<MainMenuControll>(m =>
        {
            m._Do = Btn("Play", null, "play");
            m._More = Btn("More", null, "moregames");
        });
        Btn("Toast", null, null, () => native.ShowShortToast("Hello"));
        Btn("Alert", null, null, native.ShowAlertDialog);
        Btn("Share", null, null, native.Share);
        Btn("Camera", null, null, native.OpenCamera);
        Btn("Notify", null, null, native.SendNotification);
    }

    static void Select()
    {
        var holder = Obj("Popup");
        // The panel starts inactive under an active holder, so popup wakes at load, while the
        // panel and its desc, do and no children wake only once the panel is activated.
        var panel = Obj("popup", holder, false);
        Label(Obj("desc", panel), "ShowAdDesc");
        holder.Add<popup>(p =>
        {
            p.StatObj = panel;
            p.do_ = Btn("do", panel, "do");
            p.close_ = Btn("no", panel, "no");
        });
        foreach (var type in Types)
        {
            var instrument = Obj(type);
            instrument.Add<Image>(i => i.sprite = Sprite(type));
            Obj("marker", instrument).Add<Image>().gameObject.tag = "InstSelect";
            instrument.Add<Selector>(s =>
            {
                // Only p1 starts unlocked.
                s.isLock = type != "p1";
                s.lockImage = Obj("lock", instrument).Add<Image>();
            });
        }
        Obj("SelectUI").Add<SelectUI>(s =>
        {
            s.impMode = Btn("FreeMode", null, "freemode");
            Obj("Select", s.impMode.gameObject).Add<Image>();
            s.playMode = Btn("MusicMode", null, "musicmode");
            Obj("Select", s.playMode.gameObject).Add<Image>();
            s.nextButton = Btn("Next");
        });
        Btn("Back").gameObject.Add<BackHandler>(b => b.Index = 0);
    }

    static void Loading()
    {
        Obj("SceneLoading").Add<SceneLoading>(s => s.loadingBar = Obj("bar").Add<Image>());
        Label(Obj("loading"), "loading");
    }

    static List<AudioPlay> Keys(Material selected)
    {
        var body = Obj("Body");
        // Keys are named 1 to 24 under Body in creation order, and both the returned list and the
        // handler's list keep that order.
        var keys = Enumerable.Range(1, 24).Select(k =>
        {
            var key = Obj(k.ToString(), body);
            key.Add<AudioSource>();
            key.Add<Image>();
            return key.Add<AudioPlay>(a =>
            {
                a.material = selected;
                a.spList = Types.Select((t, i) => new ImageTYpe { pType = (TypePiano)i, SP = Sprite(t + "key"), pressedSP = Sprite(t + "keyPressed"), needLoop = t == "p4" }).ToList();
            });
        }).ToList();
        Obj("Keys").Add<ButtonObservHandler>(b => b.PianoButtonsList = keys.Select(k => k.gameObject).ToList());
        return keys;
    }

    static void MainPiano()
    {
        // Keys(null) leaves the keys without a material. The first key's parent is the Body that
        // the slider and the background act on.
        var body = Keys(null)[0].transform.parent;
        var slider = Obj("Slider").Add<Slider>();
        var position = body.gameObject.Add<UpdatePosition>(u => u.SliderBody = slider);
        slider.onValueChanged.AddListener(_ => position.UpdateBodyPosition());
        var background = Obj("Background");
        background.Add<Image>();
        background.Add<MoveBackgroundPiano>(m => m.transView = body);
        background.Add<SkinItem>(s =>
        {
            s.spriteList = Types.Select(t => Sprite("background" + t)).ToList();
            s.spriteStateList = new List<SpriteState>();
        });
        // Unlocker starts inactive and its two buttons are its children, so they stay hidden and
        // unwoken until it is activated.
        var unlocker = Obj("Unlocker", null, false).Add<Unlocker>(u =>
        {
            u.Do = Btn("UnlockDo", u.gameObject, "do");
            u.Back = Btn("UnlockNo", u.gameObject, "no");
        });
        Obj("GameDate").Add<GameDate>(g => g.UnlockerWin = unlocker);
        Music("Music1", "Drums", true);
        Music("Music2", "Bass", false);
        Btn("StopAll").gameObject.Add<FixScript>(f => f.typeUse = 0);
        Btn("Back").gameObject.Add<BackHandler>(b => b.Index = 1);
    }

    static void Music(string name, string clip, bool open)
    {
        var g = Obj(name);
        g.Add<AudioSource>();
        g.Add<Image>();
        // One silent clip is shared by all four type entries of this music object.
        var sound = Silent(clip);
        g.Add<tooglePlayMusic>(m =>
        {
            m.description = Obj(name + "Text", g).Add<Text>();
            m.textONOFF = Obj(name + "Lock", g);
            m.changedSPList = Types.Select((t, i) => new sprites
            {
                pType = (TypePiano)i, Pressed = Sprite(clip + "On"), Statical = Sprite(clip + "Off"), clip = sound, Name = clip,
                isLock = !open, textDefaultColor = Color.white, textSelectedColor = new Color(1, .8f, 0)
            }).ToList();
        });
    }

    static void PlayPiano()
    {
        var selected = new Material { name = "selected" };
        var keys = Keys(selected);
        // Inactive at load, so AdPopup and AndroidExtras do not wake until it is shown. The Watch
        // and Cancel buttons below still hold direct references to its methods.
        var adPopup = Obj("AdPopup", null, false);
        adPopup.Add<CanvasGroup>();
        adPopup.Add<AndroidExtras>();
        var ad = adPopup.Add<AdPopup>();
        Btn("Watch", adPopup, null, ad.ShowRewardedVideo);
        Btn("Cancel", adPopup, null, ad.Cancel);
        var trackPopup = Obj("TrackPopup");
        var pad = Obj("TrackPad", trackPopup);
        var player = Obj("Player");
        var source = player.Add<AudioSource>();
        player.Add<MIDIPlayer>(m => { m.atack = .05f; m.release = .3f; });
        player.Add<Bridge>(b => b.keys = keys);
        player.Add<KeyTrackin>();
        var tracks = player.Add<TrackPopup>(t =>
        {
            t.popupButton = Btn("Tracks");
            t.trackPopup = trackPopup;
            t.trackPadObj = pad;
            t.audio = source;
            t.showPopup = Silent("show");
            t.closePopup = Silent("close");
        });
        player.Add<TrackList>(l => l.tracks = new[] { "Chords.mid", "Low.mid" });
        player.Add<UI>(u =>
        {
            u.backButton = Btn("Back");
            u.playButton = Btn("Play");
            u.resetButton = Btn("Reset");
            u.click = Silent("click");
            u.BPMSlider = Obj("BPM").Add<Slider>(s => s.value = 120);
            u.playStates = Enumerable.Range(0, 16).Select(i => Sprite("play" + i)).ToArray();
            u.audio = source;
            u.adpopup = ad;
            u.materialSelected = selected;
            u.materialColorList = new List<Color> { new Color(1, 0, 0), new Color(0, 1, 0), new Color(0, 0, 1), new Color(1, 1, 0) };
        });
        // Two track rows under the pad; only the first starts with its toggle on and without its
        // lock image.
        for (int n = 1; n <= 2; n++)
        {
            var row = Obj("Row" + n, pad);
            row.Add<Image>();
            var toggle = Obj("Toggle" + n, row).Add<Toggle>(t => t.isOn = n == 1);
            Obj("TrackNameText", Obj("ButtonImage", row)).Add<Text>();
            // The click handler reads the per-iteration toggle, not n: the for variable is shared
            // and would hold 3 by the time a row is clicked. The lambdas passed to Add run at
            // once, so reading n there is fine.
            row.Add<Button>().onClick.AddPersistentListener(() =>
            {
                // Picks this row's toggle, as the rows' toggle group would.
                foreach (var other in pad.GetComponentsInChildren<Toggle>()) other.isOn = other == toggle;
                tracks.LoadTrack();
            });
            var open = n == 1;
            row.Add<Item>(i => i._lock = Obj("lock", row, !open).Add<Image>());
        }
        var outline = Obj("Outline");
        outline.Add<Image>(i => i.material = new Material { name = "outline" });
        outline.Add<FixScript>(f => f.typeUse = 1);
    }
}
