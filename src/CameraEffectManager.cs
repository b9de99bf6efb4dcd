// Camera image-effect settings that Lua drives through CameraEffectManagerWrap. The image effect
// itself is the renderer's and is not rebuilt here: this keeps the settings and the chosen effect.
using UnityEngine;

public class CameraEffectManager : MonoBehaviour
{
    public enum EffectType { None, Blur, Bloom, DepthOfField, Fog }

    public Material mat;

    // Blur
    public int iterations, downSample;
    public float blurSpread, blurRadius;
    public Color blurColorBlend;

    // Bloom
    public float IuminanceValue, bloomRate;
    public Color thresholdColor;

    // Depth of field
    public float focalDis, nocalDis, nearBlurScale, farBlurScale;

    // Fog
    public int fogBlurIteration, fogBlurDownSample;
    public float fogDispearSpeed, fogRefreshTextureSpeed;
    public Color fogColor;

    public EffectType effectType { get; private set; }

    // Chooses the effect; None turns the component off.
    public void Set(EffectType type)
    {
        effectType = type;
        enabled = type != EffectType.None;
    }
}
