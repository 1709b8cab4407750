/*
 * Holds the minigame canvas objects that ApplicationManager switches on when a minigame ends.
 */
using UnityEngine;


public class CanvasInteractiveBehavior : MonoBehaviour
{
    public GameObject DefaultSprite;
    public GameObject SuccessDialogue;
    public GameObject FailDialogue;
}
