/*
 * Plays a generated melody while the walker moves. Start fills chosenNotes with random clip
 * indices. Each Update step rewrites one entry near the average of all entries and plays it as the
 * main voice. The steps are spaced by a gap that shrinks with the walker's speed and height, and
 * run in an eight-step bar with accents and random rests. A second voice sounds on even steps.
 * Voices rotate through the first half of player, and each is paired with the matching object in
 * the second half, so player.Length / 2 must be at least 1.
 */
using System;

public class MusicBox : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject walker;
    public UnityEngine.GameObject Mist;
    public UnityEngine.GameObject[] player;
    private int playerChooser;

    public UnityEngine.AudioClip[] notes;
    private int noteChooser;
    public int[] chosenNotes;
    private int chosenNotesTotal;
    private float theVolume;

    private int partCounter;
    private bool isEmptyBeat;

    private float timer;
    private float playGap;

    public virtual void Start()
    {
        noteChooser = 0;
        for (; noteChooser < chosenNotes.Length; noteChooser++)
            chosenNotes[noteChooser] = UnityEngine.Random.Range(7, 28);

        noteChooser = 0;
    }

    public virtual void Update()
    {
        timer += UnityEngine.Time.deltaTime;
        // Example: speed 5 at height 0 gives (10 - 5) * 200 / 1000 = 1 second between steps.
        playGap = (10 - ((Move)(walker.GetComponent(typeof(Move)))).speed) * (200 - walker.transform.position.y) / 1000;
        if (!((Move)(walker.GetComponent(typeof(Move)))).isWalking && ((Move)(walker.GetComponent(typeof(Move)))).isWalkerGrounded)
        {
            // Standing still restarts the bar, and timer keeps growing, so the first step after
            // moving again plays at once.
            partCounter = 0;
        }
        else if (!(timer <= playGap))
        {
            timer = 0;
            // Volumes over the bar are 1, 0.9, 0.8, 0.7 on steps 0 to 3 and 0.9, 0.8, 0.7, 0.6 on
            // steps 4 to 7.
            if (partCounter % 4 == 0)
            {
                theVolume = 1;

                if (partCounter == 4)
                {
                    theVolume = 0.9f;
                }

                isEmptyBeat = false;
            }
            else
            {
                theVolume -= 0.1f;
                // A step 3 or 7 that follows a played step is never a rest; every other off-beat
                // rests on a coin flip.
                if (!(partCounter % 4 == 3 && !(isEmptyBeat)))
                {
                    isEmptyBeat = UnityEngine.Random.Range(0, 2) == 0;
                }
            }


            // The integer average keeps each new note within seven indices of the current notes,
            // so the melody drifts rather than jumps.
            chosenNotesTotal = 0;
            for (int a = 0; a < chosenNotes.Length; a++)
            {
                chosenNotesTotal += chosenNotes[a];
            }


            // Example at night with average 15: Max(7, 8) = 8 up to Min(22, 20) = 20 exclusive
            // gives indices 8 to 19. By day the floor rises to 14 and the cap to 27.
            if (((MistController)(Mist.GetComponent(typeof(MistController)))).isDay)
                chosenNotes[noteChooser] = UnityEngine.Random.Range(UnityEngine.Mathf.Max(7 * 2, chosenNotesTotal / chosenNotes.Length - 7), UnityEngine.Mathf.Min(chosenNotesTotal / chosenNotes.Length + 7, 27));
            else
                chosenNotes[noteChooser] = UnityEngine.Random.Range(UnityEngine.Mathf.Max(7, chosenNotesTotal / chosenNotes.Length - 7), UnityEngine.Mathf.Min(chosenNotesTotal / chosenNotes.Length + 7, 20));


            if (!(isEmptyBeat))
            {
                player[playerChooser].audio.clip = notes[chosenNotes[noteChooser]];
                player[playerChooser].audio.volume = theVolume;
                // Pitch rises with height; for example, y 100 gives 1.5, and anything below y -140
                // is raised to 0.3.
                player[playerChooser].audio.pitch = 1 + walker.transform.position.y / 200;
                if (player[playerChooser].audio.pitch < 0.3f)
                    player[playerChooser].audio.pitch = 0.3f;

                player[playerChooser].audio.Play();
            }


            if (partCounter % 2 == 0)
            {
                // Chosen notes are at least 7, so the index five lower is never negative.
                player[playerChooser + player.Length / 2].audio.clip = notes[chosenNotes[noteChooser] - 5];
                player[playerChooser + player.Length / 2].audio.volume = theVolume - 0.2f;
                player[playerChooser + player.Length / 2].audio.pitch = UnityEngine.Mathf.Max(1 + walker.transform.position.y / 200, 0.3f);
                player[playerChooser + player.Length / 2].audio.Play();
            }


            partCounter = (partCounter + 1) % 8;
            playerChooser = (playerChooser + 1) % (player.Length / 2);
            // The slot just played becomes the oldest, so it is the last one rewritten again.
            noteChooser = (noteChooser + 1) % chosenNotes.Length;
        }
    }
}
