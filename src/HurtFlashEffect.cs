/*
 * Exposes inspector settings for a hurt flash: count, interval, colour and the shader fill
 * property names.
 */
using UnityEngine;

public class HurtFlashEffect : MonoBehaviour
{
    private const int DefaultFlashCount = 3;

    public int flashCount = DefaultFlashCount;

    /// <summary>
    /// Limits the interval to between 1/120 and 1/15 of a second; the default is one 60 Hz frame.
    /// </summary>
    [Range(0.008333334f, 0.06666667f)]
    public float interval = 1f / 60f;

    public Color flashColor;

    public string fillPhaseProperty = "_FillPhase";
    public string fillColorProperty = "_FillColor";

    private MaterialPropertyBlock mpb;
    private MeshRenderer meshRenderer;

    // Update is called once per frame
    void Update()
    {

    }
}
