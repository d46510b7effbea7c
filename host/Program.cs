// The start: one line of input per step, a frame count and the names of the keys held through
// those frames; after each step, a report of what the scripts produced.
using System;
using System.Linq;
using UnityEngine;

// Starts on the splash level. The loop ends at the end of input or once the game has quit.
Levels.Load(0);
string line;
while (!Levels.quit && (line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Only exact, case-sensitive KeyCode names count as keys. A number such as 5, which Enum.Parse
    // would accept, is reported as unknown.
    var unknown = words.Skip(1).FirstOrDefault(w => !Enum.GetNames<KeyCode>().Contains(w));
    // A count of 0 passes and prints a report without running a frame; a negative count is
    // skipped.
    if (words.Length == 0 || !int.TryParse(words[0], out int count) || count < 0 || unknown != null)
    {
        Console.Error.WriteLine($"skipped \"{line}\": " + (unknown != null ? $"unknown key {unknown}" : "expected a number of frames first"));
        continue;
    }
    // Cleared each step so that the notes report covers only this step's frames.
    AudioSource.played.Clear();
    // Compared after the run to tell whether this step loaded a level.
    int loads = Levels.loads;
    Levels.Run(count, words.Skip(1).Select(Enum.Parse<KeyCode>).ToArray());
    // Seconds come from the total frame count at 60 per second, so 90 frames print t 1.50 s.
    Console.WriteLine($"t {Levels.frames / 60f:0.00} s, level {Levels.level}");
    if (GUI.labels.Count > 0) Console.WriteLine("  gui: " + string.Join(" | ", GUI.labels.Select(l => $"{l.text} (alpha {l.alpha:0.00})")));
    if (Levels.level == 0) Console.WriteLine($"  splash alpha {Levels.splash.GetComponent<GUITexture>().color.a:0.00}");
    else
    {
        var move = Levels.walker.GetComponent<Move>();
        Console.WriteLine($"  walker at {Levels.walker.transform.position}, heading {Levels.walker.transform.rotation.eulerAngles.y:0.0}, speed {move.speed:0.00}, " + (move.isWalking ? "walking" : "standing"));
        var mist = Levels.mist.GetComponent<MistController>();
        Console.WriteLine($"  mist: fog {RenderSettings.fogColor}, density {RenderSettings.fogDensity:0.000}, far clip {mist.eyes.GetComponent<Camera>().farClipPlane:0.0}, flare {mist.sun.GetComponent<LensFlare>().brightness:0.00}, " + (mist.isDay ? "day" : "night"));
        Console.WriteLine($"  notes played: {AudioSource.played.Count}" + string.Concat(AudioSource.played.TakeLast(3).Select(n => $"; {n.clip.name} volume {n.volume:0.00} pitch {n.pitch:0.00}")));
        // Statue bricks are counted by the name Instantiate gives their clones.
        Console.WriteLine($"  statue: {Engine.objects.Count(o => o.name == "statue brick(Clone)")} bricks, highest {EndController.highestBrick:0.00}");
        Console.WriteLine($"  end: started {EndController.ifEndStarted}, ended {EndController.ifEnd}, timer {EndController.endTimer:0.00}; wall at {Levels.wall.transform.position.y:0.00}");
        Console.WriteLine($"  water {Levels.water.GetComponent<Renderer>().sharedMaterial.GetColor("_horizonColor")}");
    }
    Console.WriteLine("  cursor " + (Screen.showCursor ? "shown" : "hidden") + (Screen.lockCursor ? ", locked" : ", free"));
    if (Levels.loads > loads) Console.WriteLine($"  loaded level {Levels.level}");
    if (Levels.quit) Console.WriteLine("  quit");
}
