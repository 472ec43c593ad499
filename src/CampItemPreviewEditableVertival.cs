/*
 * Vertical variant of the editable camp row that adds a car image; GetNameStr returns the edited
 * name.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampItemPreviewEditableVertival : MonoBehaviour
{
    public Text NameText;
    public GameObject ImageBar;
    public InputField inputField;
    public Image Car;

    public void Init(int index, string name)
    {
        var i = index % ProgressColor.Colors.Length;
        var colorStr = ProgressColor.Colors[i];
        NameText.text = MyTools.StrToColor($"{index + 1}.",colorStr);
        inputField.text = name;
        // The progress sprite cycles through GlobalConfig.CarNumVertival variants, so with 4
        // variants index 5 loads img_car_progress2, while the car sprite below uses index + 1
        // without wrapping.
        var spriteProgress = Resources.Load<Sprite>($"GameUI/ProgressBarV/img_car_progress{index % GlobalConfig.CarNumVertival + 1}");
        ImageBar.GetComponent<Image>().sprite = spriteProgress;
        var spriteCarPath = $"GameUI/CarV/img_colour_car{index + 1}";
        Car.sprite = Resources.Load<Sprite>(spriteCarPath);
    }

    public string GetNameStr()
    {
        return inputField.text;
    }
}
