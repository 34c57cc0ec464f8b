/*
 * When UpdateBodyPosition is called, sets this RectTransform's local x to the slider's current
 * value, keeping y and z.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdatePosition : MonoBehaviour
{
    public Slider SliderBody;

    void Start()
    {
    }


    public void UpdateBodyPosition()
    {
        Vector3 newPos = this.GetComponent<RectTransform>().localPosition;
        newPos.x = SliderBody.value;
        this.GetComponent<RectTransform>().localPosition = newPos;
    }


    void Update()
    {
    }
}
