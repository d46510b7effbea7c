/*
 * Drives the host's levels through Levels.Run with held keys and checks what the scripts leave in
 * the stub engine: label texts and alphas, played clips, scene objects found by name, the walker's
 * transform, render settings and the scripts' public fields. Each test begins with Start, which
 * reseeds Random with 3 before building the level so the scripts' random draws repeat. Levels,
 * Engine, GUI and AudioSource keep their state in static members shared by every test, hence
 * parallelization is turned off. Time is counted in frames of 1/60 s.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job of the scripts, on the host's levels, then the rules they rest on.</summary>
public class JobTests
{
    static void Start(int level)
    {
        Random.seed = 3;
        Levels.Load(level);
        AudioSource.played.Clear();
    }

    static void Run(int frames, params KeyCode[] keys) => Levels.Run(frames, keys);
    static Transform Walker => Levels.walker.transform;
    static MistController Mist => Levels.mist.GetComponent<MistController>();
    static float Heading => Walker.rotation.eulerAngles.y;
    static string[] Labels => GUI.labels.Select(l => l.text).ToArray();
    static List<GameObject> Named(string name) => Engine.objects.Where(o => o.name == name).ToList();
    /// <summary>
    /// Reads the number after the last space, so "note 12" gives 12.
    /// </summary>
    static int Index(AudioClip clip) => int.Parse(clip.name.Split(' ').Last());

    static void At(float x, float y, float z)
    {
        Walker.position = new Vector3(x, y, z);
        // One frame follows so the scripts react to the new position before anything is asserted.
        Run(1);
    }

    static void PassTitle()
    {
        // Waits out the title's fade-in, presses Return once and waits again. The title test shows
        // that 246 frames after the key leave no labels.
        Run(250);
        Run(1, KeyCode.Return);
        Run(250);
    }

    [Fact]
    public void SplashFadesInAndOutThenLoadsTheMainLevel()
    {
        Start(0);
        var texture = Levels.splash.GetComponent<GUITexture>();
        Run(60);
        // Alpha is expected at .5 after 60 frames, 1 through the hold, and .5 again at frame 300
        // during the fade-out.
        Assert.Equal(.5f, texture.color.a, 2);
        Run(180);
        Assert.Equal(1f, texture.color.a, 2);
        Run(60);
        Assert.Equal(.5f, texture.color.a, 1);
        Run(55);
        Assert.Equal(0, Levels.level);
        Run(10);
        Assert.Equal(1, Levels.level);

        Start(0);
        Run(30);
        // After 30 frames the alpha is .25. Return is expected to start the fade-out from there,
        // so level 1 must come within 36 frames instead of after the full hold.
        Run(1, KeyCode.Return);
        Assert.Equal(.25f, Levels.splash.GetComponent<GUITexture>().color.a, 1);
        Run(25);
        Assert.Equal(0, Levels.level);
        Run(10);
        Assert.Equal(1, Levels.level);
    }

    [Fact]
    public void TitleFadesInThenOutOnAKeyAndTheMistBrightens()
    {
        Start(1);
        Run(120, KeyCode.Return);
        Assert.Equal(4, GUI.labels.Count);
        Assert.Equal(.5f, GUI.labels[0].alpha, 2);
        Run(130);
        Assert.Equal(1f, GUI.labels[0].alpha, 2);
        Assert.Equal(.4f, RenderSettings.fogColor.r, 3);
        Run(1, KeyCode.Return);
        Run(245);
        Assert.Empty(GUI.labels);
        Assert.Equal(.6f, RenderSettings.fogColor.r, 1);
        Run(120);
        Assert.Equal(.7f, RenderSettings.fogColor.r, 3);

        Start(1);
        Run(250);
        Run(1, KeyCode.Escape);
        Assert.Contains("Press anykey to quit the game", Labels);
        Run(1);
        Assert.False(Levels.quit);
        Run(1, KeyCode.Q);
        Assert.True(Levels.quit);
    }

    [Fact]
    public void WalkingSpeedsUpAlongTheHeadingCoastsAndJumps()
    {
        Start(1);
        var move = Levels.walker.GetComponent<Move>();
        Run(60);
        float before = Heading;
        Run(120, KeyCode.W);
        Assert.Equal(2f, move.speed, 2);
        var p = Walker.position;
        // The heading drifts while walking, so the mean of the headings before and after stands
        // for the direction of travel.
        float heading = (before + Heading) / 2 * System.MathF.PI / 180;
        // Speed grows from 1 to 2 over the 2 s, a mean of 1.5 units per second, so the walker is
        // expected about 3 units from the origin.
        Assert.Equal(3f, System.MathF.Sqrt(p.x * p.x + p.z * p.z), 1);
        Assert.Equal(System.MathF.Sin(heading), p.x / 3, 1);
        Assert.Equal(System.MathF.Cos(heading), p.z / 3, 1);
        Run(600, KeyCode.W);
        Assert.Equal(5f, move.speed, 3);
        Run(60);
        Assert.Equal(4f, move.speed, 1);
        Assert.True(move.isWalking);
        Run(250);
        Assert.Equal(1f, move.speed);
        Assert.False(move.isWalking);

        Run(1, KeyCode.Space);
        var heights = Enumerable.Range(0, 90).Select(_ => { Run(1); return Walker.position.y; }).ToList();
        // The stub CharacterMotor launches at sqrt(2 · 10 · h), where h is baseHeight +
        // extraHeight, and lands on the y = 0 plane, so the last of the 90 heights is 0.
        Assert.InRange(heights.Max(), 1.2f, 1.5f);
        Assert.Equal(0, heights.Last());
    }

    [Fact]
    public void HeadingDriftsOnlyWhileWalking()
    {
        Start(1);
        Run(60);
        float before = Heading;
        Run(120);
        Assert.Equal(before, Heading, 3);
        Run(120, KeyCode.D);
        // Wraps the change into -180 to 180 before taking its size. For example, 359 then 5 gives
        // (5 - 359 + 540) % 360 - 180 = 6.
        Assert.Equal(6f, System.Math.Abs((Heading - before + 540) % 360 - 180), 1);
    }

    [Fact]
    public void BackspaceRewindsToTheSaveBeforeTheLastAndTwoPressesToTheLongSlot()
    {
        Start(1);
        Run(200);
        Run(20, KeyCode.W);
        Run(120);
        var first = Walker.position;
        Run(20, KeyCode.W);
        Run(110);
        Assert.NotEqual(first, Walker.position);
        // Backspace is expected to bring the walker back to where the first rest ended, not the
        // second.
        Run(1, KeyCode.Backspace);
        Run(40);
        Assert.Equal(first, Walker.position);

        Run(1, KeyCode.Backspace);
        Run(5);
        // Backspace followed within six frames by Delete is expected to return the walker to the
        // origin.
        Run(1, KeyCode.Delete);
        Run(40);
        Assert.Equal(Vector3.zero, Walker.position);
    }

    [Fact]
    public void TheWorldWrapsWallsInJumpsHighAndTeleports()
    {
        Start(1);
        Run(10);
        At(100.5f, 0, 0);
        // Past x = 100 the walker reappears 200 units over: 100.5 becomes -99.5, and -100.5
        // becomes 99.5.
        Assert.Equal(-99.5f, Walker.position.x, 3);
        At(-100.5f, 0, 0);
        Assert.Equal(99.5f, Walker.position.x, 3);
        At(0, 0, 100.5f);
        At(0, 0, 100.5f);
        Assert.Equal(-99.5f, Walker.position.z, 3);
        At(0, 0, 100.5f);
        Assert.Equal(100.5f, Walker.position.z, 3);
        At(0, 0, 1100.5f);
        At(0, 0, 899.5f);
        Assert.Equal(1099.5f, Walker.position.z, 3);
        At(300, 0, -360);
        // At x = 300 the z range ends at -359 and 1359 instead of wrapping.
        Assert.Equal(-359f, Walker.position.z, 3);
        At(300, 0, 1360);
        Assert.Equal(1359f, Walker.position.z, 3);

        At(501, 0, 0);
        Run(1, KeyCode.Space);
        Run(360);
        Assert.True(Walker.position.y > 150);

        bool day = Mist.isDay;
        At(62.5f, 0, 481);
        // Stepping on (62.5, 481) is expected to move the walker to (612, 150, 595.5), set
        // saveTimer2 to 150 and flip day and night on the next frame. The way back lands at height
        // 100 and flips it again.
        Assert.Equal(new Vector3(612, 150, 595.5f), Walker.position);
        Assert.Equal(150, Levels.walker.GetComponent<Archive>().saveTimer2);
        Run(1);
        Assert.NotEqual(day, Mist.isDay);
        At(612, 0, 595.5f);
        Assert.Equal(new Vector3(62.5f, 100, 481), Walker.position);
        Assert.Equal(150, Levels.walker.GetComponent<Archive>().saveTimer2);
        Run(1);
        Assert.Equal(day, Mist.isDay);
    }

    [Fact]
    public void AWalkEndingInAPauseTurnsDayAndNight()
    {
        Start(1);
        PassTitle();
        Run(120);
        Run(660, KeyCode.D);
        // Day is expected to hold for 122 frames after D is released and to give way to night
        // within 65 more.
        Run(122);
        Assert.True(Mist.isDay);
        Run(65);
        Assert.False(Mist.isDay);
        Assert.Equal(.1f, RenderSettings.fogColor.r, 3);
        Assert.Equal(.7f, RenderSettings.ambientLight.r, 3);
        Assert.Equal(RenderSettings.fogColor, Mist.eyes.GetComponent<Camera>().backgroundColor);
        Mist.Turn();
        Run(61);
        Assert.True(Mist.isDay);
        Assert.Equal(.7f, RenderSettings.fogColor.r, 3);

        At(0, 30, 0);
        // Read after At's frame, since gravity has already lowered the walker from 30. At exactly
        // y = 30 the density would be .07, the far clip 5 / .07 ≈ 71.4 and the flare .3.
        float y = Walker.position.y;
        Assert.Equal(.1f - y / 1000, RenderSettings.fogDensity, 4);
        Assert.Equal(5 / RenderSettings.fogDensity, Mist.eyes.GetComponent<Camera>().farClipPlane, 2);
        Assert.Equal(y / 100, Mist.sun.GetComponent<LensFlare>().brightness, 4);
    }

    [Fact]
    public void MusicPlaysWhileWalkingAtTheGapOfSpeedAndHeight()
    {
        Start(1);
        var box = Levels.music.GetComponent<MusicBox>();
        Run(120);
        var beats = new List<(int frame, List<(AudioClip clip, float volume, float pitch)> notes)>();
        for (int frame = 0; frame < 1000; frame++)
        {
            AudioSource.played.Clear();
            Run(1, KeyCode.D);
            var notes = AudioSource.played.Where(n => n.clip.name.StartsWith("note ")).ToList();
            if (notes.Count > 0) beats.Add((frame, notes));
        }
        // Beats are the frames that played any note clip. The first is expected at frame 0 with
        // volumes 1 and .8, and in every two-note beat the second clip is expected five below the
        // first.
        Assert.Equal(0, beats[0].frame);
        Assert.Equal(new[] { 1f, .8f }, beats[0].notes.Select(n => System.MathF.Round(n.volume, 3)));
        int fourth = beats.First(b => b.notes.Count == 2 && System.Math.Abs(b.notes[0].volume - .9f) < 1e-3).frame;
        Assert.InRange(fourth, 4 * 108, 4 * 109);
        Assert.All(beats.Where(b => b.notes.Count == 2), b => Assert.Equal(Index(b.notes[0].clip) - 5, Index(b.notes[1].clip)));
        // Chosen notes are expected in 14 to 26 by day and, once isDay is set false, in 7 to 19.
        Assert.All(box.chosenNotes, n => Assert.InRange(n, 14, 26));

        AudioSource.played.Clear();
        Run(100);
        Assert.DoesNotContain(AudioSource.played, n => n.clip.name.StartsWith("note "));
        Run(1, KeyCode.D);
        Assert.Equal(1f, AudioSource.played.First(n => n.clip.name.StartsWith("note ")).volume);

        Mist.isDay = false;
        Run(1000, KeyCode.D);
        Assert.All(box.chosenNotes, n => Assert.InRange(n, 7, 19));
    }

    [Fact]
    public void TheStatueGrowsBrickByBrick()
    {
        Start(1);
        Run(600);
        var bricks = Named("statue brick(Clone)");
        Assert.InRange(bricks.Count, 19, 20);
        // A brick whose Rigidbody has gone gives null here, so == true keeps only bricks still
        // holding a kinematic body.
        var frozen = bricks.Where(b => b.GetComponent<Rigidbody>()?.isKinematic == true).ToList();
        Assert.InRange(frozen.Count, bricks.Count / 2, bricks.Count);
        Assert.All(frozen, b => Assert.True(b.transform.position.y >= 1));
        Assert.Equal(frozen.Max(b => b.transform.position.y), EndController.highestBrick);
        Assert.True(EndController.highestBrick > 2);
        // Bricks are unit cubes, so the statue object is expected half a brick above the centre of
        // the highest frozen one.
        Assert.Equal(EndController.highestBrick + .5f, Levels.statue.transform.position.y);
        var live = bricks.Where(b => b.transform.position.y < 1).ToList();
        Assert.NotEmpty(live);
        Assert.All(live, b => Assert.Null(b.GetComponent<StatuesBrickController>()));
    }

    [Fact]
    public void TheEndingRainsBricksRaisesTheWallAndStopsTheWalker()
    {
        Start(1);
        Run(600);
        var statue = Named("statue brick(Clone)");
        foreach (float z in new[] { 100.5f, 100.5f, 1100.5f, 1100.5f, 1300 }) At(0, 0, z);
        Assert.True(EndController.ifEndStarted);
        Run(60);
        var drop = Assert.Single(Named("live brick(Clone)"));
        Assert.InRange(drop.transform.position.x, -10, 10);
        Assert.InRange(drop.transform.position.z, 1290, 1310);
        Assert.True(drop.transform.position.y > 45);
        AudioSource.played.Clear();
        Run(200);
        Assert.Contains(AudioSource.played, n => drop.GetComponent<LiveBrickController>().notes.Contains(n.clip));
        Run(200);
        Assert.Null(drop.GetComponent<Rigidbody>());
        Assert.Null(drop.GetComponent<AudioSource>());
        Assert.Null(drop.GetComponent<LiveBrickController>());
        Assert.All(statue.Where(b => b.transform.position.y < EndController.changeHeight), b => Assert.Null(b.GetComponent<StatuesBrickController>()));

        // Counting from the end's start, 60 + 200 + 200 + 10330 = 10790 frames is 179.8 s and the
        // ending is not over. Ten more make 10800 frames, which is 180 s.
        Run(180 * 60 - 470);
        Assert.False(EndController.ifEnd);
        Run(10);
        Assert.True(EndController.ifEnd);
        Assert.InRange(Levels.wall.transform.position.y, 49.5f, 49.52f);
        var stop = Walker.position;
        Run(60, KeyCode.W);
        Assert.Equal(stop, Walker.position);

        // A brick knocked in flight keeps its body until it has landed and settled.
        int count = Named("live brick(Clone)").Count;
        while (Named("live brick(Clone)").Count == count) Run(1);
        var knocked = Named("live brick(Clone)").Last();
        // Called directly while the newest brick is still falling, before the engine's own landing
        // call.
        knocked.GetComponent<LiveBrickController>().OnCollisionEnter(new Collision());
        Run(200);
        Assert.NotNull(knocked.GetComponent<Rigidbody>());
        Run(250);
        Assert.Null(knocked.GetComponent<Rigidbody>());
    }

    [Fact]
    public void EndScreenFadesInThenReloadsOrThanks()
    {
        Start(1);
        PassTitle();
        EndController.ifEnd = true;
        Run(120);
        Assert.Equal(new[] { "完", "End" }, Labels.Take(2));
        Assert.Equal(.5f, GUI.labels[0].alpha, 2);
        // Return after 250 frames is expected to bring the alpha to .5 within 120 frames and to
        // reload the level 130 frames after that.
        Run(130, KeyCode.W);
        Run(1, KeyCode.Return);
        Run(120);
        Assert.Equal(.5f, GUI.labels[0].alpha, 1);
        int loads = Levels.loads;
        Run(130);
        Assert.Equal(loads + 1, Levels.loads);

        PassTitle();
        EndController.ifEnd = true;
        Run(250);
        Run(1, KeyCode.Escape);
        Assert.Contains("Press anykey to quit the game", Labels);
    }

    [Fact]
    public void PauseMenuRestartsExitsOrCloses()
    {
        Start(1);
        PassTitle();
        Run(1, KeyCode.Escape);
        Assert.Equal(4, GUI.labels.Count);
        Run(1, KeyCode.Q);
        Assert.Empty(GUI.labels);
        Run(1, KeyCode.Escape);
        // With the ending started, the pause menu is expected to show two labels instead of four.
        EndController.ifEndStarted = true;
        Run(1);
        Assert.Equal(2, GUI.labels.Count);
        Run(1, KeyCode.E);
        Assert.Contains("Press anykey to quit the game", Labels);

        Start(1);
        PassTitle();
        Run(1, KeyCode.Escape);
        int loads = Levels.loads;
        Run(1, KeyCode.R);
        Assert.Equal(loads + 1, Levels.loads);
    }

    [Fact]
    public void WaterColorWandersWithinBounds()
    {
        Start(1);
        var material = Levels.water.GetComponent<Renderer>().sharedMaterial;
        var seen = Enumerable.Range(0, 600).Select(_ => { Run(1); return material.GetColor("_horizonColor"); }).ToList();
        Assert.True(seen.Select(c => c.r).Distinct().Count() > 10);
        Assert.All(seen, c => Assert.All(new[] { c.r, c.g, c.b }, v => Assert.InRange(v, .3f - 1e-4f, .7f + 1e-4f)));
    }

    [Fact]
    public void CursorIsHiddenAndLockedWhenALevelStarts()
    {
        foreach (int level in new[] { 0, 1 })
        {
            // Screen is static and Load leaves its cursor fields alone, so they are set back first
            // to show that one frame of each level hides and locks the cursor.
            Screen.showCursor = true;
            Screen.lockCursor = false;
            Start(level);
            Run(1);
            Assert.False(Screen.showCursor);
            Assert.True(Screen.lockCursor);
        }
    }

    [Fact]
    public void NoSaveIsMadeInTheAir()
    {
        Start(1);
        var archive = Levels.walker.GetComponent<Archive>();
        Run(130);
        Run(1, KeyCode.Space);
        // After 30 frames in the air the save timer is expected to be still above 2.5; 60 frames
        // later it is below 1.
        Run(30);
        Assert.True(Walker.position.y > 0);
        Assert.True(archive.saveTimer > 2.5f);
        Run(60);
        Assert.True(archive.saveTimer < 1);
    }
}
