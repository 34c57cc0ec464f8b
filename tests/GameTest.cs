using System;
using System.IO;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the host anew, with no stored prefs, and reads what it prints.</summary>
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        GlobalObserver.inst.pType = TypePiano.p1;
        SelectUI.PlayMode.OnNext(false);
        Host.Boot();
    }

    protected string Printed => output.ToString();

    protected static void Do(params string[] commands) => Array.ForEach(commands, Host.Command);

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    protected static bool Active(string name) => GameObject.Find(name) != null;

    /// <summary>From the menu through the instrument screen and the loading screen to a piano scene.</summary>
    protected static void OpenPiano(bool music) => Do("tap Play", "frames 2", music ? "tap MusicMode" : "tap FreeMode", "tap Next", "frames 3");

    protected static string[] Lit() => Engine.objects.Where(g => g.activeInHierarchy && g.GetComponent<AudioPlay>()?.image.material != null).Select(g => g.name).ToArray();
}
