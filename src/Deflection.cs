/*
 * Gives the object a random heading, then, while it walks on the ground, turns it 3 degrees per
 * second toward a yaw of 90 or 270, whichever is nearer.
 */
using UnityEngine; 

[System.Serializable]
public class Deflection : MonoBehaviour { 
     public virtual void Start () { 
         transform.Rotate(0, Random.Range(0, 360), 0); 
     } 

     public virtual void Update () { 
         if (((Move)GetComponent(typeof(Move))).isWalking && ((CharacterController)GetComponent(typeof(CharacterController))).isGrounded) { 
             if (transform.rotation.eulerAngles.y % 180 > 90) transform.Rotate(0, - 3 * Time.deltaTime, 0); 
             else transform.Rotate(0, 3 * Time.deltaTime, 0); 
         } 
     } 
}
