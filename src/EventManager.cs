/*
 * Sets up a scene from the ApplicationManager's game state when the scene wakes. It toggles the
 * object lists assigned for that state. In Intro it waits WaitTime seconds and then fires the
 * animal's Intro animation; in MainLoop it switches straight to Idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public GameObject DialogueObject;
    public GameObject AnimalObject;
    public float WaitTime = 2f;

    public GameObject[] ActiveAtIntro;
    public GameObject[] InactiveAtIntro;
    public GameObject[] ActiveAtMain;
    public GameObject[] InactiveAtMain;
    public GameObject[] ActiveAtEnd;
    public GameObject[] InactiveAtEnd;

    private ApplicationManager appManager;
    private Enums.GameState currentState;
    private Animator toriAnim;

    private void Awake()
    {
        toriAnim = AnimalObject.GetComponent<Animator>();
        appManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();

        // States without a case, such as Credits, leave every listed object as authored.
        switch (appManager.GetState())
        {
            case Enums.GameState.Intro:
                ActivateObjects(ActiveAtIntro, InactiveAtIntro);
                StartCoroutine(Intro());
                break;
            case Enums.GameState.MainLoop:
                ActivateObjects(ActiveAtMain, InactiveAtMain);
                toriAnim.SetTrigger("Idle");
                break;
            case Enums.GameState.End:
                // Unlike the other states, End fires no animation trigger.
                ActivateObjects(ActiveAtEnd, InactiveAtEnd);
                break;
            default:
                break;
        }
    }

    private void ActivateObjects(GameObject[] active, GameObject[] inactive)
    {
        // Activation runs first, so an object placed in both lists ends up inactive.
        foreach (GameObject obj in active)
            obj.SetActive(true);
        foreach(GameObject obj in inactive)
            obj.SetActive(false);
    }

    /// <summary>
    /// Delays the Intro trigger by WaitTime (2 seconds by default), giving the scene's own fade-in
    /// time to play first.
    /// </summary>
    private IEnumerator Intro()
    {
        yield return new WaitForSeconds(WaitTime);
        toriAnim.SetTrigger("Intro");
    }

}
