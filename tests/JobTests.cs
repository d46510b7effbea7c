using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    [Fact]
    public void WaterColorWandersWithinBounds()
    {
        Engine.Clear();
        Random.seed = 1;
        var water = new GameObject("water");
        var material = new Material();
        ((Renderer)water.AddComponent(typeof(Renderer))).sharedMaterial = material;
        water.AddComponent(typeof(WaterColor));
        var seen = Enumerable.Range(0, 600).Select(_ => { Engine.Frame(new KeyCode[0]); return material.GetColor("_horizonColor"); }).ToList();
        Assert.True(seen.Select(c => c.r).Distinct().Count() > 10);
        Assert.All(seen, c => Assert.All(new[] { c.r, c.g, c.b }, v => Assert.InRange(v, .3f - 1e-4f, .7f + 1e-4f)));
    }
}
