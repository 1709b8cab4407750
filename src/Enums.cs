/*
 * Shared enums. ApplicationManager turns Scene and Animals member names into scene and object
 * names, so renaming a member changes those lookups.
 */
using UnityEngine;

public class Enums : MonoBehaviour
{
    public enum Gestures
    {
        PinchV, PinchH,
        StretchV, StretchH, 
        SwipeUp, SwipeDown, SwipeLeft, SwipeRight,
        Press
    }

    public enum GameState
    {
        Intro, MainLoop, End, Credits
    }

    public enum Scene
    {
        Menu, House, Street, Park, City
    }

    public enum Animals
    {
        Neko, Hebi, Usagi, Inu, Risu
    }
}
