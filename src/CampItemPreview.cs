/*
 * Shows a numbered camp name and a progress bar whose sprite is chosen by index and whose mask
 * width is the bar width times p.
 */
using UnityEngine;
using UnityEngine.UI;

public class CampItemPreview : MonoBehaviour
{
    public Text NameText;
    public GameObject ImageBar;
    public RectTransform MaskTransform;

    public void Init(int index, string name, float p)
    {
        NameText.text = $"{index + 1}.{name}";

        var sprite = Resources.Load<Sprite>($"GameUI/ProgressBar/img_pmgressbar{index + 1}");
        ImageBar.GetComponent<Image>().sprite = sprite;
        var rect = ImageBar.GetComponent<RectTransform>();
        // p is floored at 0.05, so a zero share still shows a sliver.
        p = Mathf.Max(p, 0.05f);
        MaskTransform.SetSizeWidth(rect.rect.width * p);
    }
}
