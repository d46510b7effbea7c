/*
 * Builds a level in code and steps it. Load empties the engine, clears pending level and quit
 * requests, and creates either the splash (index 0) or the walking level (any other index),
 * pointing each script's public fields at the objects it reads. Run advances frames, stops once a
 * quit is requested, and rebuilds the level after a frame that asked for one. The frames and loads
 * counts keep running across loads.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the engine's part for the host and the tests: builds the two levels in code, as the
/// scripts' public fields ask, and runs frames, loading a level when one is requested.
/// </summary>
public static class Levels
{
    public static int level, frames, loads;
    public static bool quit;
    public static GameObject splash, walker, mist, music, statue, wall, water;

    public static void Load(int index)
    {
        Engine.Clear();
        // Cleared so that the request from the frame that caused this load does not make Run load
        // again after the next frame.
        Application.levelRequested = null;
        quit = Application.quitRequested = false;
        Screen.width = 800;
        Screen.height = 600;
        level = index;
        if (index == 0)
        {
            splash = new GameObject("splash");
            Add<GUITexture>(splash);
            Add<Taldania>(splash);
            return;
        }
        walker = new GameObject("walker");
        Add<CharacterController>(walker);
        Add<CharacterMotor>(walker);
        Add<Move>(walker);
        Add<Deflection>(walker);
        Add<Archive>(walker);
        var eyes = new GameObject("eyes");
        Add<Camera>(eyes);
        var sun = new GameObject("sun");
        Add<LensFlare>(sun);
        mist = new GameObject("mist");
        var mistController = Add<MistController>(mist);
        mistController.walker = walker;
        mistController.eyes = eyes;
        mistController.sun = sun;
        Add<PositionCircle>(walker).myMistController = mist;
        Add<ScreenLock>(walker);

        music = new GameObject("music");
        var box = Add<MusicBox>(music);
        box.walker = walker;
        box.Mist = mist;
        // Eight players, each with its own AudioSource, one for each of the eight slots of
        // chosenNotes.
        box.player = Enumerable.Range(0, 8).Select(i =>
        {
            var player = new GameObject("player " + i);
            Add<AudioSource>(player);
            return player;
        }).ToArray();
        // Named "note 0" to "note 27"; the tests read the number back from the last word.
        box.notes = Clips("note", 28);
        box.chosenNotes = new int[8];

        var brickNotes = Clips("brick note", 7);
        var statueBrick = Brick("statue brick");
        Add<StatuesBrickController>(statueBrick);
        var sleeping = Add<LiveBrickController>(statueBrick);
        sleeping.notes = brickNotes;
        // Engine.Frame skips disabled behaviours, and Instantiate copies the enabled flag with the
        // rest of the component, so statue brick clones also start with this controller off.
        sleeping.enabled = false;
        statue = new GameObject("statue");
        Add<StatuesCreator>(statue).theBrick = statueBrick;

        var liveBrick = Brick("live brick");
        Add<AudioSource>(liveBrick);
        Add<LiveBrickController>(liveBrick).notes = brickNotes;
        var endBricks = Add<BrickCreator>(new GameObject("end bricks"));
        endBricks.theWalker = walker;
        endBricks.theBrick = liveBrick;

        wall = new GameObject("wall");
        Add<WallController>(wall);
        water = new GameObject("water");
        Add<Renderer>(water).sharedMaterial = new Material();
        Add<WaterColor>(water);
        Add<EndController>(new GameObject("end"));
        var guiController = Add<GUIController>(new GameObject("gui"));
        guiController.CnStyle = Style();
        guiController.EnStyle = Style();
        guiController.NormalStyle = Style();
        guiController.MenuStyle = Style();
        guiController.TipStyle = Style();
    }

    /// <summary>Runs frames with the keys held; a requested level is built afresh after its frame.</summary>
    public static void Run(int count, params KeyCode[] keys)
    {
        for (int i = 0; i < count && !quit; i++)
        {
            Engine.Frame(keys);
            frames++;
            quit = Application.quitRequested;
            // A quit asked for in the same frame wins over a level request.
            if (!quit && Application.levelRequested != null)
            {
                loads++;
                // Anything but a boxed int 0 loads level 1, a level name included: LoadLevel(1)
                // and LoadLevel("x") both give level 1.
                Load(Application.levelRequested.Equals(0) ? 0 : 1);
            }
        }
    }

    static T Add<T>(GameObject gameObject) where T : Component => (T)gameObject.AddComponent(typeof(T));

    static AudioClip[] Clips(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new AudioClip { name = name + " " + i }).ToArray();

    // A prefab: kept out of the scene, so that only its clones run.
    static GameObject Brick(string name)
    {
        var brick = new GameObject(name);
        // The GameObject constructor adds the object to Engine.objects. Removing it here keeps the
        // frame and the physics step off it. Each Instantiate clone is built by that constructor,
        // so it joins the scene.
        Engine.objects.Remove(brick);
        Add<Rigidbody>(brick);
        Add<BoxCollider>(brick);
        return brick;
    }

    static GUIStyle Style()
    {
        var style = new GUIStyle();
        // GUI.Label records the alpha of the style's normal text colour, so labels drawn with
        // these styles start at alpha 1.
        style.normal.textColor = new Color(1, 1, 1, 1);
        return style;
    }
}
