/*
 * Editable camp row: a colour-tinted number prefix, a name input that GetNameStr reads back, and
 * an index-chosen bar sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampItemPreviewEditable : MonoBehaviour
{
    public Text NameText;
    public GameObject ImageBar;
    public InputField inputField;
    public void Init(int index, string name)
    {
        // The modulo wraps colours, so index 7 with 5 colours uses colour 2; the sprite path below
        // does not wrap.
        var i = index % ProgressColor.Colors.Length;
        var colorStr = ProgressColor.Colors[i];       
        NameText.text = MyTools.StrToColor($"{index + 1}.",colorStr);
        inputField.text = name;
        var sprite = Resources.Load<Sprite>($"GameUI/ProgressBar/img_pmgressbar{index + 1}");
        ImageBar.GetComponent<Image>().sprite = sprite;
    }

    public string GetNameStr()
    {
        return inputField.text;
    }
}
