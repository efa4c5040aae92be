/*
 * Wraps a UI slider and label. An instance whose progressname is empty becomes the shared default,
 * and every instance hides itself at Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressSlider : MonoBehaviour
{
    public Slider slider;
    public Text text;
    public static ProgressSlider defslider;
    public string progressname;
    public void Start()
    {
        if (progressname.Length == 0)
        {
            defslider = this;
        }
        gameObject.SetActive(false);
    }
    public void SetText(string text) {
        this.text.text = text;
    }
    public void SetValue(float val)
    {
        slider.value = val;
    }
}
