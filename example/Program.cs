// The host's part, in place of the Unity player: it registers the scenes, loads the first and
// reads typed commands for clicks, sliders, animation events and time.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    // A fresh engine, at the menu.
    public static void Start()
    {
        GameObject.all.Clear();
        MonoBehaviour.routines.Clear();
        Application.quit = false;
        SceneManager.scenes = Scenes.All();
        SceneManager.LoadScene("MenuScene");
    }

    // "<Object> <Method> [value]" or "wait <seconds>".
    public static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length < 2)
            return;
        if (words[0] == "wait")
        {
            Time.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
            ApplicationManager manager = GameObject.Find("ApplicationManager").GetComponent<ApplicationManager>();
            Console.WriteLine("Scene " + manager.GetScene() + ", state " + manager.GetState() + ", animals [" + string.Join(" ", manager.GetAnimals()) + "], volume " + manager.GetVolume().ToString(CultureInfo.InvariantCulture));
            return;
        }
        GameObject target = GameObject.Find(words[0]);
        MonoBehaviour script = target?.components.OfType<MonoBehaviour>().FirstOrDefault(s => s.GetType().GetMethod(words[1]) != null);
        if (script == null)
        {
            Console.WriteLine("No " + words[1] + " on an active " + words[0]);
            return;
        }
        // A button that is not interactable ignores clicks.
        Button button = target.GetComponent<Button>();
        if (button != null && !button.interactable)
            return;
        MethodInfo method = script.GetType().GetMethod(words[1]);
        object[] values = method.GetParameters().Select(p => Convert.ChangeType(words[2], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
        method.Invoke(script, values);
    }
}
