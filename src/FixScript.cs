/*
 * Runs in one of two modes chosen by typeUse. In mode 0, a button click sets isPlaying to false on
 * every tooglePlayMusic in the scene. In mode 1, an image material's outline colour pulses in and
 * out, using the colour from the UI's colour list for the current piano type.
 */
using System.Linq;
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

public class FixScript : MonoBehaviour
{
    /// <summary>
    /// 0 selects the button mode and 1 the outline pulse mode; any other value does nothing.
    /// </summary>
    public int typeUse;

    [Header("___0___")]
    public Button btn;

    [Header("___1___")]
    public Material imageMaterial;
    public Color startColor;
    public float speedFade = 2f;
    
    void OnEnable ()
    {
        if (typeUse == 0)
        {

            if (btn == null) btn = GetComponent<Button>();
            // TakeUntilDisable ends this subscription when the object is disabled, so each
            // OnEnable adds one fresh click handler instead of stacking them.
            btn.OnClickAsObservable().TakeUntilDisable(this).Subscribe(_ => FindObjectsOfType<tooglePlayMusic>().ToList().ForEach(x => x.isPlaying.Value = false)).AddTo(this);
        }
        if (typeUse == 1)
        {
            if (imageMaterial == null) imageMaterial = GetComponent<Image>().materialForRendering;


            var pType = GlobalObserver.inst.pType;
            // Maps the piano type to a list index: p2 gives 1, p3 gives 2, p4 gives 3, and
            // anything else gives 0.
            int typeIndex = 0;
            if (pType == TypePiano.p2) typeIndex = 1;
            if (pType == TypePiano.p3) typeIndex = 2;
            if (pType == TypePiano.p4) typeIndex = 3;

            var ui = FindObjectOfType<UI>();

            // With no UI in the scene, startColor keeps its inspector value; otherwise it takes
            // the listed colour with alpha forced to 0.5.
            if (ui != null)
                startColor = new Color(ui.materialColorList[typeIndex].r, ui.materialColorList[typeIndex].g, ui.materialColorList[typeIndex].b, 0.5f);
        }
    }

    void Update()
    {
        if (typeUse == 1)
        {
            // The sine term is mapped to 0..1, so the outline alpha swings between startColor's
            // alpha and zero; with speedFade 2 one full cycle takes about 3.14 seconds.
            imageMaterial.SetColor("_OutlineColor", Color.Lerp(
                startColor,
                new Color(startColor.r, startColor.g, startColor.b, 0f),
                (Mathf.Sin(Time.time * speedFade) + 1) * .5f
            ));
        }
    }
}
