/*
 * Drifts the water's horizon colour at random: each frame every channel moves by -0.005, 0 or
 * +0.005 and is kept within 0.3 to 0.7.
 */
using System;

public class WaterColor : UnityEngine.MonoBehaviour
{
    private float colorR;
    private float colorG;
    private float colorB;
    private float colorMin;
    private float colorMax;

    public virtual void Start()
    {
        colorMin = 0.3f;
        colorMax = 0.7f;
        colorR = 0.5f;
        colorG = 0.5f;
        colorB = 0.5f;
    }

    public virtual void Update()
    {
        // Random.Range(0, 3) yields 0, 1 or 2, so 1 minus it gives +1, 0 or -1.
        colorR += (1 - UnityEngine.Random.Range(0, 3)) / 200f;
        colorG += (1 - UnityEngine.Random.Range(0, 3)) / 200f;
        colorB += (1 - UnityEngine.Random.Range(0, 3)) / 200f;
        colorR = UnityEngine.Mathf.Max(colorMin, UnityEngine.Mathf.Min(colorMax, colorR));
        colorG = UnityEngine.Mathf.Max(colorMin, UnityEngine.Mathf.Min(colorMax, colorG));
        colorB = UnityEngine.Mathf.Max(colorMin, UnityEngine.Mathf.Min(colorMax, colorB));
        // The shared material is changed, so every renderer using it shows the new colour.
        renderer.sharedMaterial.SetColor("_horizonColor", new UnityEngine.Color(colorR, colorG, colorB, 0));
    }
}
