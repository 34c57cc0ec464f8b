/*
 * Shows one menu panel at a time and tracks the path through them as a stack of GameObject names.
 * The stack is static, so every instance shares it and it outlives scene loads until ClearStart
 * resets it to the sentinel "null" with the main menu above it. OpenMenuStep pushes panels;
 * goBack, also called on Escape, returns straight to the main menu or quits.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MenuHandlerUnity : MonoBehaviour
{

    public GameObject mainMenu;
    public static Stack<string> stackmenu = new Stack<string>();
    public List<GameObject> Menuobjects;


    public static MenuHandlerUnity inst;

    public soundLibrary sLib;

    void Awake()
    {
        ClearStart();
    }

    /// <summary>
    /// Names not in Menuobjects are ignored. Otherwise the current top panel is hidden before the
    /// new one is pushed and shown, and opening the same name twice pushes it twice.
    /// </summary>
    public void OpenMenuStep(string nameobject)
    {
        if (IsMenu(nameobject)) {
            sLib.PlayClick();
            if (stackmenu.Peek() != "null") {
                Menuobjects.FirstOrDefault(o => o.name == stackmenu.Peek()).SetActive(false);
            }
            stackmenu.Push(nameobject);
            Menuobjects.FirstOrDefault(o => o.name == nameobject).SetActive(true);
        }
    }

    public void goBack()
    {
        sLib.PlayClick();
        if (stackmenu.Peek() == "null")
        {
            Application.Quit();
            return;
        }
        if (stackmenu.Peek() == this.mainMenu.name)
        {
            Application.Quit();
            return;
        }
        var curObj = Menuobjects.First(o => o.name == stackmenu.Peek());
        if (curObj != null)
        {
            curObj.SetActive(false);
        }

        // Pops every panel above the main menu, so back always lands on the main menu, e.g.
        // main>A>B becomes main. goBack never pops the main menu itself, which keeps this loop
        // from reaching the sentinel.
        while (stackmenu.Peek() != mainMenu.name)
        {
            stackmenu.Pop();
        }
        var nextObj = Menuobjects.First(o => o.name == stackmenu.Peek());
        if (nextObj != null)
        {
            nextObj.SetActive(true);
        }
    }

    public void ClearStart()
    {
        
        foreach (var item in Menuobjects.Where(o => o != null))
        {
            item.SetActive(false);
        }
        stackmenu.Clear();
        stackmenu.Push("null");
        stackmenu.Push(mainMenu.name);
        mainMenu.SetActive(true);
    }

    private bool IsMenu(string name)
    {
        foreach (var item in Menuobjects.Where(o => o != null))
        {
            if (item.name == name) {
                return true;
            }
        }
        return false;
    }

    private void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            goBack();
        }
    }
    
}
