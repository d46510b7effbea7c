/*
 * Moves a spawned brick through the stages held in liveStatus. It stays at 0 until its first
 * collision, then sits at 1, frozen, while reporting its height. It goes to 2 once the ending
 * starts, and to 3 when it is released to LiveBrickController and this component removes itself.
 */
using System;

public class StatuesBrickController : UnityEngine.MonoBehaviour
{
    public int liveStatus;
    public UnityEngine.AudioSource myAudio;

    public virtual void Start()
    {
    }

    public virtual void Update()
    {
        // The end flag is checked first, so it overrides stages 0 and 1 in the same frame.
        if (EndController.ifEndStarted)
            liveStatus = 2;


        if (liveStatus == 1)
        {
            // highestBrick only ever grows, which lifts StatuesCreator's spawn point.
            EndController.highestBrick = UnityEngine.Mathf.Max(transform.position.y, EndController.highestBrick);
            ((UnityEngine.Rigidbody)(GetComponent(typeof(UnityEngine.Rigidbody)))).isKinematic = true;
            // A brick that settles below y 1 is released at once.
            if (!(transform.position.y >= 1))
                liveStatus = 3;
        }


        if (liveStatus == 2)
            if (!(transform.position.y >= EndController.changeHeight))
            liveStatus = 3;


        // Stage 3 runs in the same frame it is reached, and destroying this component stops
        // further updates, so the release happens once.
        if (liveStatus == 3)
        {
            ((UnityEngine.Rigidbody)(GetComponent(typeof(UnityEngine.Rigidbody)))).isKinematic = false;
            ((UnityEngine.Rigidbody)(GetComponent(typeof(UnityEngine.Rigidbody)))).WakeUp();
            gameObject.AddComponent(typeof(UnityEngine.AudioSource));
            ((LiveBrickController)(GetComponent(typeof(LiveBrickController)))).enabled = true;
            UnityEngine.Object.Destroy((StatuesBrickController)(GetComponent(typeof(StatuesBrickController))));
        }
    }

    public virtual void OnCollisionEnter(UnityEngine.Collision collision)
    {
        if (liveStatus == 0)
            liveStatus = 1;
    }
}
