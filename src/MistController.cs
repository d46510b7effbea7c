/*
 * Sets the fog colour, ambient light, fog density, camera far clip and the sun's lens flare every
 * frame from the walker's state. lightness is the grey level of the fog. It rises from 0.4 to 0.7
 * after the opening, swaps between two levels when the walker rests after a long walk, and settles
 * back to 0.4 at the end. blueDegree tints the fog while walking.
 */
using UnityEngine; 

[System.Serializable]
public class MistController : MonoBehaviour { 
     public GameObject walker; 
     public GameObject eyes; 
     public GameObject sun; 
     private bool isWalking; 
     private float lightness; 
     private float lightnessToBe; 
     [HideInInspector] public bool isDay; 
     private float walkingTimer; 
     private float stopWalkingTimer; 
     private bool lastStatus; 
     private bool isTurning; 
     private bool ifTurned; 
     private float startTimer; 
     private float blueDegree; 
     private bool colorSwitch; 
     private bool isStarted; 
     private bool isStarting; 

     public MistController() { 
         isDay = true; 
         colorSwitch = true; 
     } 

     public virtual void Start () { 
         lightness = .4f; 
         RenderSettings.fogEndDistance = 100; 
         ((Camera)eyes.GetComponent(typeof(Camera))).farClipPlane = 200; 
     } 

     public virtual void Update () { 
         isWalking = ((Move)walker.GetComponent(typeof(Move))).isWalking; 
         if (isWalking) { 
             // The tint grows by 0.002 per second of walking and decays by 0.05 per second once
             // stopped. Each time it returns to 0 the direction flips, so the next walk tints the
             // other way.
             if (colorSwitch) blueDegree += Time.deltaTime / 500; 
             else blueDegree -= Time.deltaTime / 500; 
         } 
         else if (blueDegree != 0) { 
             if (blueDegree > 0) blueDegree -= Time.deltaTime / 20; 
             else blueDegree += Time.deltaTime / 20; 
             if (Mathf.Abs(blueDegree) < Time.deltaTime / 20) { 
                 colorSwitch = !colorSwitch; 
                 blueDegree = 0; 
             } 
         } 
         if (isWalking != lastStatus) { 
             // While standing, walkingTimer keeps the length of the last walk, which the turn
             // condition below checks.
             if (isWalking) walkingTimer = 0; 
             else stopWalkingTimer = 0; 
         } 
         else { 
             if (isWalking) walkingTimer += Time.deltaTime; 
             else stopWalkingTimer += Time.deltaTime; 
         } 
         lastStatus = isWalking; 
         if (isTurning) { 
             if (Mathf.Abs(lightness - lightnessToBe) < .01f) { 
                 lightness = lightnessToBe; 
                 walkingTimer = 0; 
                 stopWalkingTimer = 0; 
                 isDay = !isDay; 
                 isTurning = false; 
             } 
             else { 
                 if (lightness < lightnessToBe) lightness += .01f; 
                 else lightness -= .01f; 
             } 
         } 
         else if (walkingTimer > 10 && stopWalkingTimer > 2 && !isWalking) { 
             // A walk of over 10 seconds followed by a rest of over 2 seconds starts a turn to 0.8
             // - lightness, moving 0.01 per frame; for example, 0.7 goes to 0.1 and the next turn
             // brings it back.
             lightnessToBe = .8f - lightness; 
             isTurning = true; 
         } 
         if (!isStarted) { 
             if (startTimer < 4) startTimer += Time.deltaTime; 
             else if (Input.anyKey) isStarting = true; 
             // After the four-second wait, a key starts raising lightness by 0.05 per second, so
             // 0.4 reaches 0.7 in about six seconds.
             if (isStarting) lightness += Time.deltaTime / 20; 
             if (Mathf.Abs(lightness - .7f) < .01f) lightness = .7f; 
             if (lightness == .7f) isStarted = true; 
         } 
         if (EndController.ifEnd) { 
             isTurning = false; 
             if (lightness - .4f > .02f) lightness -= Time.deltaTime / 20; 
             else if (.4f - lightness > .02f) lightness += Time.deltaTime / 20; 
             else lightness = .4f; 
         } 
         // Ambient light is 0.8 grey minus the fog colour, so brighter fog darkens the scene;
         // lightness 0.7 with no tint gives ambient 0.1.
         RenderSettings.fogColor = new Color(lightness, .5f * blueDegree + lightness, blueDegree + lightness, 1); 
         RenderSettings.ambientLight = new Color(.8f, .8f, .8f, 1) - RenderSettings.fogColor; 
         ((Camera)eyes.GetComponent(typeof(Camera))).backgroundColor = RenderSettings.fogColor; 
         // Fog thins as the walker climbs. At y = 0 density is 0.1 and the far clip is 50; from y
         // = 50 up, density stays at 0.05 and the far clip at 100. This replaces the far clip set
         // in Start.
         RenderSettings.fogDensity = Mathf.Max(.1f - walker.transform.position.y / 1000, .05f); 
         ((Camera)eyes.GetComponent(typeof(Camera))).farClipPlane = 5 / RenderSettings.fogDensity; 
         // The flare grows with height up to 0.5 at y = 50, and it is off while lightness is 0.4
         // or lower.
         if (lightness > .4f) ((LensFlare)sun.GetComponent(typeof(LensFlare))).brightness = Mathf.Min(walker.transform.position.y / 100, .5f); 
         else ((LensFlare)sun.GetComponent(typeof(LensFlare))).brightness = 0; 
     } 

     /// <summary>
     /// Lets other scripts start a lightness swap at once; a call made during a swap is ignored.
     /// </summary>
     public virtual void Turn () { 
         if (!isTurning) { 
             isTurning = true; 
             lightnessToBe = .8f - lightness; 
         } 
     } 
}
