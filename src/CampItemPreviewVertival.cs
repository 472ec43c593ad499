/*
 * Fills a vertical ranking row with its numbered name, a progress sprite cycled by
 * GlobalConfig.CarNumVertival and a car sprite chosen by index + 1.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 预览界面，排行榜的那个
/// </summary>
public class CampItemPreviewVertival : MonoBehaviour
{
    public Text NameText;
    public GameObject ImageBar;
    public RectTransform MaskTransform;
    public Image Car;

    public void Init(int index, string name, float p)
    {
        NameText.text = $"{index + 1}.{name}";

        // Index 0 maps to img_car_progress1 and img_colour_car1.
        var spriteProgressPath = $"GameUI/ProgressBarV/img_car_progress{index % GlobalConfig.CarNumVertival + 1}";
        var spriteCarPath = $"GameUI/CarV/img_colour_car{index + 1}";
        var spriteProgress = Resources.Load<Sprite>(spriteProgressPath);
        ImageBar.GetComponent<Image>().sprite = spriteProgress;
        var spriteCar = Resources.Load<Sprite>(spriteCarPath);
        Car.sprite = spriteCar;
    }
}
