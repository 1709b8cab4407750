/*
 * Drives an animal button in an exploration scene. The button removes itself once that animal is
 * collected. Pressing it plays the animal's sound and, after one second, asks the
 * ApplicationManager to load that animal's minigame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class AnimalBehavior : MonoBehaviour
{
    public Enums.Animals Animal;

    private ApplicationManager appManager;

    private void Awake()
    {
        appManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        if (appManager.HasAnimal(Animal))
            Destroy(this.gameObject);
    }

    //Button callback
    public void PressAnimal()
    {
        // The sound object is looked up by the enum name plus "Sound", so Neko needs an object
        // named NekoSound.
        GameObject.Find(appManager.Enum2Animal(Animal) + "Sound").GetComponent<AudioSource>().Play();
        StartCoroutine(ILoadInteractive());
    }

    private IEnumerator ILoadInteractive()
    {
        yield return new WaitForSeconds(1f);
        appManager.LoadInteractive(Animal);
    }
}
