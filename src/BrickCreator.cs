/*
 * Once the end phase starts, drops one brick per second from 50 units above theWalker, offset on
 * each horizontal axis by a random whole number from -10 to 9 (integer Random.Range excludes the
 * maximum), with a randomly tilted rotation.
 */
using UnityEngine; 

[System.Serializable]
public class BrickCreator : MonoBehaviour { 
     public GameObject theWalker; 
     public GameObject theBrick; 
     private int number; 
     private float timer; 

     public virtual void Start () { 
     } 

     public virtual void Update () { 
         if (EndController.ifEndStarted) { 
             timer += Time.deltaTime; 
             if (timer > 1) { 
                 Object.Instantiate(theBrick, theWalker.transform.position + new Vector3(Random.Range(-10, 10), 50, Random.Range(-10, 10)), new Quaternion(Random.Range(0, 1f), Random.Range(0, 1f), Random.Range(0, 1f), 1)); 
                 timer = 0; 
                 number++; 
             } 
         } 
     } 
}
