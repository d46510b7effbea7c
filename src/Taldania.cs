/*
 * Shows a centred square splash texture as wide as the shorter screen side. It fades the texture
 * in over two seconds, holds it, fades it out from four to six seconds, then loads level 1, and
 * the first key press skips ahead. It also hides and locks the cursor.
 */
using UnityEngine; 


[System.Serializable]
public class Taldania : MonoBehaviour { 
     private float timer; 
     private bool haveClicked; 
     private float radius; 

     public virtual void Start () { 
         radius = .5f * Mathf.Min (Screen.width, Screen.height); 
         var brightness = guiTexture.color; 
         brightness.a = 0; 
         guiTexture.color = brightness; 
         Screen.showCursor = false; 
         Screen.lockCursor = true; 
         guiTexture.pixelInset = new Rect(-radius, -radius, 2 * radius, 2 * radius); 
     } 

     public virtual void Update () { 
         timer += Time.deltaTime; 
         if (Input.anyKeyDown && !haveClicked) { 
             // A press during the fade-in mirrors the timer, so the fade-out starts from the alpha
             // already reached. For example, at 1.5 s alpha is 0.75 and the timer becomes 4.5. A
             // press during the hold jumps the timer to 4.
             if (timer < 2) timer = 6 - timer; 
             else if (timer < 4) timer = 4; 
             haveClicked = true; 
         } 
         if (timer < 2) { 
             var brightness = guiTexture.color; 
             brightness.a += Time.deltaTime / 2; 
             guiTexture.color = brightness; 
         } 
         else if (timer > 4) { 
             var brightness = guiTexture.color; 
             brightness.a -= Time.deltaTime / 2; 
             guiTexture.color = brightness; 
         } 
         if (timer > 6) Application.LoadLevel(1); 
     } 
}
