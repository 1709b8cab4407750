/*
 * Menu and navigation button callbacks. Each action plays the click sound, and most play an
 * Animator trigger on the pressed button before acting. The ApplicationManager is looked up by
 * name on every call rather than cached. Settings and Credits disable all MenuButton-tagged
 * buttons, animate, and show their panel after half a second. The Hide methods release the
 * animation, re-enable the buttons and hide the panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ButtonBehavior : MonoBehaviour
{
    public GameObject SettingsPanel;
    public GameObject CreditsPanel;

    public void LoadHouse(bool isRight)
    {
        // The pressed button is disabled before loading so a second tap cannot start another fade.
        StreetButton(isRight);
        FindAppManager().LoadHouse();
    }

    public void LoadStreet(bool isRight)
    {
        StreetButton(isRight);
        FindAppManager().LoadStreet();
    }

    public void LoadPark(bool isRight)
    {
        StreetButton(isRight);
        FindAppManager().LoadPark();
    }

    public void LoadCity(bool isRight)
    {
        StreetButton(isRight);
        FindAppManager().LoadCity();
    }

    public void LoadBack()
    {
        PlayClickSound();
        FindAppManager().LoadBack();
    }

    public void StartGame()
    {
        PlayClickSound();
        ActivateButtons(false);
        // The start canvas's StartGame animation is expected to continue the flow;
        // CanvasStart.StartGame loads the house.
        GetComponent<Animator>().SetTrigger("Right");
        GameObject.Find("Canvas_Start").GetComponent<Animator>().SetTrigger("StartGame");
    }

    public void Settings()
    {
        PlayClickSound();
        ActivateButtons(false);
        Animator anim = GetComponent<Animator>();
        // The null check allows this callback on a button with no Animator.
        if (anim != null)
            anim.SetTrigger("Right");
        StartCoroutine(ShowSettings());
    }

    public void HideSettings()
    {
        PlayClickSound();
        // The Release trigger targets the object named ButtonSettings, not this component's
        // object, since the hide button is a different control.
        Animator anim = GameObject.Find("ButtonSettings").GetComponent<Animator>();
        if (anim != null)
            anim.SetTrigger("Release");
        ActivateButtons(true);
        SettingsPanel.SetActive(false);
    }

    public void Credits()
    {
        PlayClickSound();
        ActivateButtons(false);
        GetComponent<Animator>().SetTrigger("Left");
        StartCoroutine(ShowCredits());
    }

    public void HideCredits()
    {
        PlayClickSound();
        GameObject.Find("ButtonCredits").GetComponent<Animator>().SetTrigger("Release");
        ActivateButtons(true);
        CreditsPanel.SetActive(false);
    }

    public void RestartGame()
    {
        PlayClickSound();
    }

    public void Quit()
    {
        PlayClickSound();
        FindAppManager().Quit();
    }


    /*************************/
    /**    AUXILIAR FUNCS   **/
    /*************************/

    private void ActivateButtons(bool activate)
    {
        // Only tagged buttons that are active at call time are found and toggled.
        GameObject[] buttons = GameObject.FindGameObjectsWithTag("MenuButton");

        foreach (GameObject button in buttons)
            button.GetComponent<Button>().interactable = activate;
    }

    private void StreetButton(bool isRight)
    {
        PlayClickSound();
        // The trigger name sets the slide direction; isRight chooses "Right", otherwise "Left".
        GetComponent<Button>().interactable = false;
        if (isRight)
            GetComponent<Animator>().SetTrigger("Right");
        else
            GetComponent<Animator>().SetTrigger("Left");
    }

    private ApplicationManager FindAppManager()
    {
        return GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
    }

    private void PlayClickSound()
    {
        GameObject.Find("ClickSound").GetComponent<AudioSource>().Play();
    }

    //COROUTINES

    private IEnumerator ShowSettings()
    {
        // The half-second delay lets the button animation play before the panel covers it.
        yield return new WaitForSeconds(0.5f);
        SettingsPanel.SetActive(true);
    }

    private IEnumerator ShowCredits()
    {
        yield return new WaitForSeconds(0.5f);
        CreditsPanel.SetActive(true);
    }
}
