/*
 * Checks smaller parts of the game one at a time: instrument skins and the music-mode colours,
 * localized texts switched through LANG, calls passed to the Android plugin and its alert
 * callbacks, the MenuHandlerUnity stack, and unlock flags kept through GameDate, MyUtils and
 * NextBtnAndSelectType. Some tests build bare GameObjects and wire component fields by hand
 * instead of loading a scene, so the fields are set while the object is inactive and only then is
 * it activated.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PartsTests : GameTest
{
    [Fact]
    public void InstrumentSkinsColourTheUiOutlineBackgroundAndKeys()
    {
        GlobalObserver.inst.pType = TypePiano.p3;
        // getBack gives the background sprite named after the instrument type, here p3.
        Assert.Equal("p3", imageLibrary.getBack(TypePiano.p3).name);
        OpenPiano(false);
        Assert.Equal("backgroundp3", Get<Image>("Background").sprite.name);
        Assert.Equal("p3key", Get<Image>("5").sprite.name);
        Do("tap Back", "frames 1", "tap MusicMode", "tap Next", "frames 3");
        var ui = Get<UI>("Player");
        // Colours are compared through ToString, which rounds to three decimals, so float noise
        // below that does not fail; the selected material must carry the third colour of the list.
        Assert.Equal(ui.materialColorList[2].ToString(), ui.materialSelected.GetColor("_Color").ToString());
        var outline = Get<Image>("Outline").material.GetColor("_OutlineColor");
        // The outline is blue with alpha between 0 and 0.5, and 20 frames later the alpha has
        // changed, so it animates over time.
        Assert.Equal((0f, 0f, 1f), (outline.r, outline.g, outline.b));
        Assert.InRange(outline.a, 0f, .5f);
        Do("frames 20");
        Assert.NotEqual(outline.a, Get<Image>("Outline").material.GetColor("_OutlineColor").a);
    }

    [Fact]
    public void TextsFollowTheSystemLanguage()
    {
        Assert.Equal("PLAY", Get<Text>("Play").text);
        Assert.Equal("MORE GAMES", Get<Text>("More").text);
        // A key with no entry gives the text parse error instead of throwing.
        Assert.Equal("parse error", Localization.GetString("missing"));
        var lang = Environment.GetEnvironmentVariable("LANG");
        // LANG is restored in finally, so a failing assertion does not leave Russian or Ukrainian
        // for the next test.
        try
        {
            // The stub reads LANG on each call, so setting it switches the language at once,
            // without a restart.
            Environment.SetEnvironmentVariable("LANG", "ru_RU.UTF-8");
            Assert.Equal("ИГРАТЬ", Localization.GetString("play"));
            Environment.SetEnvironmentVariable("LANG", "uk_UA.UTF-8");
            Assert.Equal("ДА", Localization.GetString("do"));
        }
        finally
        {
            Environment.SetEnvironmentVariable("LANG", lang);
        }
    }

    [Fact]
    public void AndroidFeaturesReachThePluginsAndTheAlertButtonsComeBack()
    {
        Do("tap Toast", "tap Alert", "tap Share", "tap Camera", "tap Notify");
        // Each plugin call is printed with this prefix, its method name and its arguments, which
        // the assertions below match.
        const string plugin = "android: ozgurgorgulu.unitydeviceinfoplugin.Native.";
        Assert.Contains(plugin + "SetContext(com.unity3d.player.UnityPlayer.currentActivity)", Printed);
        Assert.Contains(plugin + "ShowToast(Hello, False)", Printed);
        Assert.Contains(plugin + "ShowAlertDialog(This is alert dialog title., Sample message, Dismiss, True)", Printed);
        Assert.Contains(plugin + "Share(This is shared text., Example share intent)", Printed);
        Assert.Contains(plugin + "OpenCamera()", Printed);
        Assert.Contains(plugin + "SendNotification(Notification title, Notification content)", Printed);
        OpenPiano(true);
        Do("tap Low.mid");
        var extras = Get<AndroidExtras>("AdPopup");
        // AndroidExtras prints toasts and alerts as toast: and alert: lines with each button in
        // brackets, and the instance callbacks print positive or negative clicked.
        extras.showToast("t");
        extras.showAlertDialog("a", "ok");
        extras.showAlertDialog("b", "ok", "cancel");
        UnityAndroidExtras.instance.onAlertButtonClicked("");
        UnityAndroidExtras.instance.onAlertNegativeButtonClicked("");
        Assert.Contains("toast: t\nalert: a [ok]\nalert: b [ok] [cancel]\npositive clicked\nnegative clicked\n", Printed);
        // After Cancel closes the popup, another positive click prints nothing, so exactly one
        // positive clicked line stays.
        Do("tap Cancel");
        UnityAndroidExtras.instance.onAlertButtonClicked("");
        Assert.Single(Printed.Split("positive clicked").Skip(1));
    }

    [Fact]
    public void MenuStackOpensSubMenusReturnsToTheMainMenuAndQuitsAtTheTop()
    {
        var main = new GameObject("Main");
        var options = new GameObject("Options");
        var help = new GameObject("Help");
        var holder = new GameObject("Menus");
        // The holder stays inactive until its fields are set, so the component's start-up code
        // sees mainMenu and the list; after activation Options is hidden.
        holder.SetActive(false);
        var menus = holder.AddComponent<MenuHandlerUnity>();
        menus.mainMenu = main;
        menus.Menuobjects = new List<GameObject> { main, options, help };
        menus.sLib = soundLibrary.inst;
        holder.SetActive(true);
        Assert.False(options.activeSelf);
        menus.OpenMenuStep("Options");
        menus.OpenMenuStep("Help");
        // An unknown name pushes nothing; the static stack lists the newest menu first and ends
        // with the string null below Main.
        menus.OpenMenuStep("Nowhere");
        Assert.Equal(new[] { "Help", "Options", "Main", "null" }, MenuHandlerUnity.stackmenu);
        Assert.Equal((false, false, true), (main.activeSelf, options.activeSelf, help.activeSelf));
        // The first goBack returns straight to Main and drops both sub-menus; with only Main left,
        // the next one quits.
        menus.goBack();
        Assert.Equal((true, false), (main.activeSelf, help.activeSelf));
        Assert.Equal(new[] { "Main", "null" }, MenuHandlerUnity.stackmenu);
        Assert.False(Engine.quit);
        menus.goBack();
        Assert.True(Engine.quit);
    }

    [Fact]
    public void UnlockFlagsDefaultStoreAndOpen()
    {
        SceneManager.LoadScene("MainPiano");
        Do("frames 1");
        // Loading MainPiano seeds p3's unlock flag with 2.
        Assert.Equal(2, GameDate.inst.GetUnlock("p3"));
        // LoadBool of an absent key gives false and also stores the key.
        Assert.False(MyUtils.LoadBool("flag"));
        Assert.True(PlayerPrefs.HasKey("flag"));
        MyUtils.SaveBool("flag", true);
        Assert.True(MyUtils.LoadBool("flag"));
        var window = new GameObject("Window");
        window.SetActive(false);
        var next = new GameObject("p3");
        next.AddComponent<Button>();
        var select = next.AddComponent<NextBtnAndSelectType>();
        select.NextWindow = window;
        select.unlockIcon = new GameObject("icon");
        // After a frame and a tap, the flag reads 0 and the lock icon shows, while p3 is not
        // selected and the window stays closed.
        Do("frames 1", "tap p3");
        Assert.Equal(0, GameDate.inst.GetUnlock("p3"));
        Assert.True(select.unlockIcon.activeSelf);
        Assert.Equal((TypePiano.p1, false), (GlobalObserver.inst.pType, window.activeSelf));
        // A flag of 1 counts as open: SetUnlock hides the icon, and the next tap selects p3 and
        // opens NextWindow.
        GameDate.inst.Setunlock("p3", 1);
        select.SetUnlock();
        Assert.False(select.unlockIcon.activeSelf);
        Do("tap p3");
        Assert.Equal((TypePiano.p3, true), (GlobalObserver.inst.pType, window.activeSelf));
    }
}
