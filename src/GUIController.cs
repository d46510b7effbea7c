/*
 * Drives the on-screen text through an intro, a quit menu, an end screen and a closing thanks
 * screen. Update reads input and EndController.ifEnd to move between these states, and it fades
 * text by setting each style's alpha to startTimer / 4. OnGUI draws whichever state wins, in the
 * order thanks, intro, quit menu, end. startTimer is shared: it rises to 4 and falls back to 0
 * during the intro, which leaves it at 0 for the end screen's own fade.
 */
using UnityEngine;

[System.Serializable]
public class GUIController : MonoBehaviour {
    public GUIStyle CnStyle;
    public GUIStyle EnStyle;
    public GUIStyle NormalStyle;
    public GUIStyle MenuStyle;
    public GUIStyle TipStyle;
    /// <summary>
    /// Shorter screen side in pixels; every font size is a fraction of it, so a 1080 side gives
    /// sizes 108, 54, 36, 54 and 36.
    /// </summary>
    private float diameter;
    private bool isStarted;
    private float startTimer;
    private bool isStarting;
    private bool showQuit;
    private bool showEnd;
    private bool isEnding;
    private bool showThanks;

    public virtual void Start() {
    }

    /// <summary>
    /// isStarting and isEnding start true so that both fades run in before waiting for a key.
    /// </summary>
    public GUIController() {
        isStarting = true;
        isEnding = true;
    }

    public virtual void Update() {
        // showEnd is copied every frame, so the end screen appears on the first frame after
        // EndController sets ifEnd.
        showEnd = EndController.ifEnd;
        if (showThanks) {
            // The thanks screen uses a smaller menu font, for example 43 instead of 54 on a
            // 1080-pixel side.
            MenuStyle.fontSize = (int)(diameter / 25);
            if (Input.anyKeyDown) Application.Quit();
        }
        else {
            if (!isStarted) {
                // Sizes are recomputed each frame only until the intro ends, so a later resize
                // keeps the last sizes.
                diameter = Mathf.Min(Screen.width, Screen.height);
                CnStyle.fontSize = (int)(diameter / 10);
                EnStyle.fontSize = (int)(diameter / 20);
                NormalStyle.fontSize = (int)(diameter / 30);
                MenuStyle.fontSize = (int)(diameter / 20);
                TipStyle.fontSize = (int)(diameter / 30);
                if (isStarting) {
                    // Keys are ignored until the four-second fade-in completes. After that, Escape
                    // goes straight to the thanks screen and any other key starts the fade-out.
                    if (startTimer < 4) startTimer += Time.deltaTime;
                    else if (Input.GetKeyDown(KeyCode.Escape)) showThanks = true;
                    else if (Input.anyKey) isStarting = false;
                }
                else {
                    if (startTimer > 0) startTimer -= Time.deltaTime;
                    else isStarted = true;
                }
                var brightness = CnStyle.normal.textColor;
                // Alpha follows startTimer: 0 at first, 1 at four seconds, and back to 0 when the
                // intro closes.
                brightness.a = startTimer / 4;
                CnStyle.normal.textColor = brightness;
                var brightness2 = EnStyle.normal.textColor;
                brightness2.a = startTimer / 4;
                EnStyle.normal.textColor = brightness2;
                var brightness3 = NormalStyle.normal.textColor;
                brightness3.a = startTimer / 4;
                NormalStyle.normal.textColor = brightness3;
                
            }
            else if (showQuit) {
                // R reloads the level by name, E opens the thanks screen, and any other key closes
                // the menu. The Escape press that opened the menu does not close it, because
                // anyKeyDown is only true on the frame of a press.
                if (Input.GetKey(KeyCode.R)) Application.LoadLevel("Silence in the Mist");
                else if (Input.GetKey(KeyCode.E)) showThanks = true;
                else if (Input.anyKeyDown) showQuit = false;
            }
            else if (showEnd) {
                // The end screen shows only while the quit menu is closed, since the quit branch
                // is checked first. Its fade-in takes startTimer from 0 up to 4.
                if (isEnding) {
                    if (startTimer < 4) {
                        startTimer += Time.deltaTime;
                        var brightness = CnStyle.normal.textColor;
                        brightness.a = startTimer / 4;
                        CnStyle.normal.textColor = brightness;
                        var brightness2 = EnStyle.normal.textColor;
                        brightness2.a = startTimer / 4;
                        EnStyle.normal.textColor = brightness2;
                        var brightness3 = NormalStyle.normal.textColor;
                        brightness3.a = startTimer / 4;
                        NormalStyle.normal.textColor = brightness3;
                    }
                    else if (Input.GetKey(KeyCode.Escape)) showThanks = true;
                    else if (Input.anyKey) isEnding = false;
                }
                else {
                    // After a key press the text fades out over four seconds, and the level
                    // reloads once startTimer drops below 0.
                    startTimer -= Time.deltaTime;
                    var brightness = CnStyle.normal.textColor;
                    brightness.a = startTimer / 4;
                    CnStyle.normal.textColor = brightness;
                    var brightness2 = EnStyle.normal.textColor;
                    brightness2.a = startTimer / 4;
                    EnStyle.normal.textColor = brightness2;
                    var brightness3 = NormalStyle.normal.textColor;
                    brightness3.a = startTimer / 4;
                    NormalStyle.normal.textColor = brightness3;
                    if (startTimer < 0) Application.LoadLevel("Silence in the Mist");
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape)) showQuit = true;
        }
    }

    public virtual void OnGUI() {
        if (showThanks) {
            // Labels are centred by subtracting half their width, with widths given as multiples
            // of the font size. For example, a 54-pixel menu font on a 1920-wide screen places a
            // 1620-wide label at x = 960 - 810 = 150.
            GUI.Label(new Rect(Screen.width / 2 - 15 * MenuStyle.fontSize, Screen.height / 3 - 1.2f * MenuStyle.fontSize, 30 * MenuStyle.fontSize, 1000), "该游戏的灵感来源于 Alex & Sam 照的照片", MenuStyle);
            GUI.Label(new Rect(Screen.width / 2 - 20 * MenuStyle.fontSize, Screen.height / 3, 40 * MenuStyle.fontSize, 1000), "This game is inspired by the photos taken by Alex & Sam", MenuStyle);
            GUI.Label(new Rect(Screen.width / 2 - 15 * TipStyle.fontSize, 2 * Screen.height / 3, 30 * TipStyle.fontSize, 1000), "按任意键退出游戏", TipStyle);
            GUI.Label(new Rect(Screen.width / 2 - 15 * TipStyle.fontSize, 2 * Screen.height / 3 + 1.2f * TipStyle.fontSize, 30 * TipStyle.fontSize, 1000), "Press anykey to quit the game", TipStyle);
        }
        else if (!isStarted) {
            GUI.Label(new Rect(Screen.width / 2 - 2.5f * CnStyle.fontSize, Screen.height / 3, 5.25f * CnStyle.fontSize, 1000), "静在迷雾中", CnStyle);
            GUI.Label(new Rect(Screen.width / 2 - 2.5f * CnStyle.fontSize, Screen.height / 3 + 1.2f * CnStyle.fontSize, 5 * CnStyle.fontSize, 1000), "Silence in the Mist", EnStyle);
            GUI.Label(new Rect(NormalStyle.fontSize, Screen.height - 2 * NormalStyle.fontSize, 20 * NormalStyle.fontSize, 1000), "by author@studio.example", NormalStyle);
            GUI.Label(new Rect(Screen.width - 20 * NormalStyle.fontSize, Screen.height - 2 * NormalStyle.fontSize, 20 * NormalStyle.fontSize, 1000), "http://forum.example/thread-5211-1-1.html", NormalStyle);
        }
        else if (showQuit) {
            GUI.Label(new Rect(Screen.width / 2 - 10 * MenuStyle.fontSize, Screen.height / 3 - 1.2f * MenuStyle.fontSize, 20 * MenuStyle.fontSize, 1000), "重来 Restart (R)", MenuStyle);
            GUI.Label(new Rect(Screen.width / 2 - 10 * MenuStyle.fontSize, Screen.height / 3, 20 * MenuStyle.fontSize, 1000), "退出 Exit (E)", MenuStyle);
            // The rewind tip is shown only before the end phase, while Archive still handles
            // rewind presses.
            if (!EndController.ifEndStarted) {
                GUI.Label(new Rect(Screen.width / 2 - 15 * TipStyle.fontSize, 2 * Screen.height / 3, 30 * TipStyle.fontSize, 1000), "提醒： 单击双击退格或删除键回到过去", TipStyle);
                GUI.Label(new Rect(Screen.width / 2 - 20 * TipStyle.fontSize, 2 * Screen.height / 3 + 1.2f * TipStyle.fontSize, 40 * TipStyle.fontSize, 1000), "Tips: Click and double click Backspace or Delete can return to past", TipStyle);
            }
        }
        else if (showEnd) {
            // The end screen repeats the intro's credit lines beneath a short centred title.
            GUI.Label(new Rect(Screen.width / 2 - .5f * CnStyle.fontSize, Screen.height / 3, CnStyle.fontSize, 100), "完", CnStyle);
            GUI.Label(new Rect(Screen.width / 2 - .5f * CnStyle.fontSize, Screen.height / 3 + 1.2f * CnStyle.fontSize, CnStyle.fontSize, 1000), "End", EnStyle);
            GUI.Label(new Rect(NormalStyle.fontSize, Screen.height - 2 * NormalStyle.fontSize, 20 * NormalStyle.fontSize, 1000), "by author@studio.example", NormalStyle);
            GUI.Label(new Rect(Screen.width - 20 * NormalStyle.fontSize, Screen.height - 2 * NormalStyle.fontSize, 20 * NormalStyle.fontSize, 1000), "http://forum.example/thread-5211-1-1.html", NormalStyle);
        }
    }
}
