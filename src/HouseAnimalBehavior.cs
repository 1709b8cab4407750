/*
 * Shows an animal figure in the house only if that animal has been collected. Tapping it plays the
 * next talking clip from the AnimalAudio on the object named after the animal plus "Sound".
 */
using UnityEngine;

public class HouseAnimalBehavior : MonoBehaviour
{
    public Enums.Animals Animal;

    private ApplicationManager appManager;
    private AnimalAudio animalAudio;

    private void Awake()
    {
        appManager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
        // The audio lookup happens before CheckPopulation may deactivate this object, so the
        // reference is ready whenever the figure is shown.
        animalAudio = GameObject.Find(appManager.Enum2Animal(Animal) + "Sound").GetComponent<AnimalAudio>();
        CheckPopulation();
    }

    //CALLBACK
    public void PlaySound()
    {
        animalAudio.PlayTalkingSounds();
    }

    //CHECK
    private void CheckPopulation()
    {
        if (appManager.HasAnimal(Animal))
            gameObject.SetActive(true);
        else
            gameObject.SetActive(false);
    }

}
