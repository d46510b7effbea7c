/*
 * Makes a brick play a random note when it hits something. Once the note has had three seconds and
 * the brick has stopped moving, it removes the brick's Rigidbody, its AudioSource and this script,
 * so the brick stays as still scenery.
 */
using UnityEngine;

[System.Serializable]
public class LiveBrickController : MonoBehaviour {
    public AudioClip[] notes;
    public bool isPlaying;
    private float timer;
    private float lastHeight;
    private int timeCounter;

    public virtual void Start() {
    }

    public virtual void Update() {
        if (isPlaying) timer += Time.deltaTime;
        // After the note, it checks the height each frame; more than 5 frames without moving
        // counts as at rest.
        if (timer > 3) {
            isPlaying = false;
            if (Mathf.Abs(lastHeight - transform.position.y) > 0.00001f) lastHeight = transform.position.y;
            else {
                timeCounter++;
                if (timeCounter > 5) {
                    // Removing the Rigidbody stops physics on the brick, and removing this script
                    // ends these per-frame checks.
                    Destroy(GetComponent<Rigidbody>());
                    Destroy(GetComponent<AudioSource>());
                    Destroy(GetComponent<LiveBrickController>());
                }
            }
        }
    }

    public virtual void OnCollisionEnter(Collision collision) {
        if (!isPlaying && enabled) {
            // Picks one of the first seven clips, since integer Random.Range excludes 7, so notes
            // needs at least seven entries. Collisions during a note are ignored.
            audio.clip = notes[Random.Range(0, 7)];
            audio.Play();
            timer = 0;
            isPlaying = true;
        }
    }
}
