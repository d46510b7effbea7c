/*
 * Keeps two rewind slots for this object's pose and Move speed: a short-term slot refreshed every
 * 2.5 seconds and a long-term slot refreshed every 150 seconds, and each refresh happens only
 * while the CharacterController is grounded. Each slot holds a current snapshot and the one before
 * it, and a rewind restores the older of the two. Rewind presses are counted for half a second
 * after the first one. One press restores the short-term slot, and two or more restore the
 * long-term slot. Update does nothing once EndController.ifEndStarted is set.
 */
using UnityEngine; 

[System.Serializable]
public class Archive : MonoBehaviour { 
     /// <summary>
     /// Current and previous snapshots of the short-term slot; the fields ending in 2 mirror them
     /// for the long-term slot.
     /// </summary>
     private Vector3 myPosition; 
     private Vector3 myLastPosition; 
     private Quaternion myRotation; 
     private Quaternion myLastRotation; 
     private float mySpeed; 
     private float myLastSpeed; 
     [HideInInspector] public float saveTimer; 
     private Vector3 myPosition2; 
     private Vector3 myLastPosition2; 
     private Quaternion myRotation2; 
     private Quaternion myLastRotation2; 
     private float mySpeed2; 
     private float myLastSpeed2; 
     [HideInInspector] public float saveTimer2; 
     private int backTime; 
     private float tryTime; 

     public virtual void Start () { 
         backTime = 0; 
         tryTime = 0; 
         // Both slots start with the spawn pose as current and previous, so a rewind before any
         // save returns there. A Move component must be on the same object.
         myPosition = transform.position; 
         myLastPosition = myPosition; 
         myRotation = transform.rotation; 
         myLastRotation = myRotation; 
         mySpeed = ((Move)GetComponent(typeof(Move))).speed; 
         myLastSpeed = mySpeed; 
         myPosition2 = transform.position; 
         myLastPosition2 = myPosition2; 
         myRotation2 = transform.rotation; 
         myLastRotation2 = myRotation2; 
         mySpeed2 = ((Move)GetComponent(typeof(Move))).speed; 
         myLastSpeed2 = mySpeed2; 
     } 

     public virtual void Update () { 
         if (!EndController.ifEndStarted) { 
             saveTimer += Time.deltaTime; 
             saveTimer2 += Time.deltaTime; 
             // A save shifts current into previous before capturing, so the restore point is
             // always at least one interval old, and later than that if the object was airborne
             // when the timer ran out.
             if (saveTimer > 2.5f && ((CharacterController)GetComponent(typeof(CharacterController))).isGrounded) { 
                 myLastPosition = myPosition; 
                 myLastRotation = myRotation; 
                 myLastSpeed = mySpeed; 
                 myPosition = transform.position; 
                 myRotation = transform.rotation; 
                 mySpeed = ((Move)GetComponent(typeof(Move))).speed; 
                 saveTimer = 0; 
             } 
             if (saveTimer2 > 150 && ((CharacterController)GetComponent(typeof(CharacterController))).isGrounded) { 
                 myLastPosition2 = myPosition2; 
                 myLastRotation2 = myRotation2; 
                 myLastSpeed2 = mySpeed2; 
                 myPosition2 = transform.position; 
                 myRotation2 = transform.rotation; 
                 mySpeed2 = ((Move)GetComponent(typeof(Move))).speed; 
                 saveTimer2 = 0; 
             } 
             if (Input.GetButtonDown("GetBack") || Input.GetKeyDown(KeyCode.Delete)) backTime++; 
             // The half-second window is measured from the first press. For example, presses at 0
             // s and 0.3 s leave backTime at 2 when tryTime passes 0.5, so the long-term slot is
             // restored.
             if (backTime > 0) tryTime += Time.deltaTime; 
             if (backTime > 0 && tryTime > .5f) { 
                 if (backTime == 1) { 
                     // Current is set to the restored snapshot and the save timer is cleared, so
                     // repeated single presses land on the same point until a new save shifts it.
                     saveTimer = 0; 
                     transform.position = myLastPosition; 
                     transform.rotation = myLastRotation; 
                     ((Move)GetComponent(typeof(Move))).speed = myLastSpeed; 
                     myPosition = myLastPosition; 
                     myRotation = myLastRotation; 
                     mySpeed = myLastSpeed; 
                     backTime = 0; 
                     tryTime = 0; 
                 } 
                 else { 
                     saveTimer2 = 0; 
                     transform.position = myLastPosition2; 
                     transform.rotation = myLastRotation2; 
                     ((Move)GetComponent(typeof(Move))).speed = myLastSpeed2; 
                     myPosition2 = myLastPosition2; 
                     myRotation2 = myLastRotation2; 
                     mySpeed2 = myLastSpeed2; 
                     backTime = 0; 
                     tryTime = 0; 
                 } 
             } 
         } 
     } 
}
