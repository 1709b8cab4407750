/*
 * Start-canvas callbacks: StartGame asks the ApplicationManager cached in Awake to load the house,
 * and PlaySound plays the object named CarSound.
 */
using UnityEngine;

public class CanvasStart : MonoBehaviour
{
    private ApplicationManager applicationManager;

    private void Awake()
    {
        applicationManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
    }

    //CALLBACK
    public void StartGame()
    {
        applicationManager.LoadHouse();
    }

    public void PlaySound()
    {
        GameObject.Find("CarSound").GetComponent<AudioSource>().Play();
    }
}
