/*
 * Holds the end-phase state as static fields that other scripts read. Start resets them because
 * static fields keep their values across a level reload. Once ifEndStarted is set, ifEnd follows
 * 180 seconds later and changeHeight grows by 0.002 every frame.
 */
using UnityEngine; 

[System.Serializable]
public class EndController : MonoBehaviour { 
     [System.NonSerialized] public static bool ifEndStarted; 
     [System.NonSerialized] public static bool ifEnd; 
     [System.NonSerialized] public static float endTimer; 
     [System.NonSerialized] public static float highestBrick; 
     [System.NonSerialized] public static float changeHeight; 

     public virtual void Start () { 
         ifEndStarted = false; 
         ifEnd = false; 
         endTimer = 0; 
         highestBrick = 0; 
         changeHeight = 1; 
     } 

     public virtual void Update () { 
         if (ifEndStarted) endTimer += Time.deltaTime; 
         if (endTimer > 180) ifEnd = true; 
         if (ifEndStarted) changeHeight += .002f; 
     } 
}
