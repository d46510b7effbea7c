using System;

/// <summary>
/// Random-walks the water's horizon colour.
/// </summary>
public class WaterColor : UnityEngine.MonoBehaviour
{
    private float colorR;
    private float colorG;
    private float colorB;
    private float color1;
    private float color2;

    public virtual void Start()
    {
        color1 = (float)0.3;
        color2 = (float)0.7;
        colorR = (float)0.5;
        colorG = (float)0.5;
        colorB = (float)0.5;
    }

    public virtual void Update()
    {
        // Each channel moves -1, 0 or +1 step of 0.005 per frame and is clamped to 0.3..0.7.
        colorR += (1 - UnityEngine.Random.Range(0, 3)) / (float)200;
        colorG += (1 - UnityEngine.Random.Range(0, 3)) / (float)200;
        colorB += (1 - UnityEngine.Random.Range(0, 3)) / (float)200;
        colorR = UnityEngine.Mathf.Max(color1, UnityEngine.Mathf.Min(color2, colorR));
        colorG = UnityEngine.Mathf.Max(color1, UnityEngine.Mathf.Min(color2, colorG));
        colorB = UnityEngine.Mathf.Max(color1, UnityEngine.Mathf.Min(color2, colorB));
        ((UnityEngine.Renderer)(renderer)).sharedMaterial.SetColor("_horizonColor", new UnityEngine.Color(colorR, colorG, colorB, 0));
    }
}
