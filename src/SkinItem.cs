/*
 * On each enable, picks the sprite and the button sprite state that match the current piano type's
 * index: p2 gives 1, p3 gives 2, p4 gives 3, and anything else gives 0.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class SkinItem : MonoBehaviour
{
    public Image image;
    public List<Sprite> spriteList;

    [Space(20)]
    public Button btn;
    public List<SpriteState> spriteStateList;


    void OnEnable ()
    {
        if (image == null) image = GetComponent<Image>();
        if (btn == null) btn = GetComponent<Button>();

        var pType = GlobalObserver.inst.pType;
        int typeIndex = 0;
        if (pType == TypePiano.p2) typeIndex = 1;
        if (pType == TypePiano.p3) typeIndex = 2;
        if (pType == TypePiano.p4) typeIndex = 3;
        
        // If a list is shorter than the index, the current sprite or state is left as is instead
        // of throwing.
        if (typeIndex < spriteList.Count)
            image.sprite = spriteList[typeIndex];

        if (btn != null && typeIndex < spriteStateList.Count)
            btn.spriteState = spriteStateList[typeIndex];

    }
}
