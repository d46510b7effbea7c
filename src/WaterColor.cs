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
        color1 = 0.3f;
        color2 = 0.7f;
        colorR = 0.5f;
        colorG = 0.5f;
        colorB = 0.5f;
    }

    public virtual void Update()
    {
        // Each channel moves -1, 0 or +1 step of 0.005 per frame and is clamped to 0.3..0.7.
        colorR += (1 - UnityEngine.Random.Range(0, 3)) / 200f;
        colorG += (1 - UnityEngine.Random.Range(0, 3)) / 200f;
        colorB += (1 - UnityEngine.Random.Range(0, 3)) / 200f;
        colorR = UnityEngine.Mathf.Max(color1, UnityEngine.Mathf.Min(color2, colorR));
        colorG = UnityEngine.Mathf.Max(color1, UnityEngine.Mathf.Min(color2, colorG));
        colorB = UnityEngine.Mathf.Max(color1, UnityEngine.Mathf.Min(color2, colorB));
        renderer.sharedMaterial.SetColor("_horizonColor", new UnityEngine.Color(colorR, colorG, colorB, 0));
    }
}
