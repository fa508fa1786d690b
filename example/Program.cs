// Host example: starts the game on the engine stand-in, steps the frames and passes on what the
// player types, one command a line, until the input ends or the game quits.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Start();
        SceneManager.LoadScene(Scenes.Loading);
        string line;
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Trim().Split(' ', 2);
            if (words[0].Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                Command(words[0], words.Length > 1 ? words[1] : "");
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + e.Message);
            }
        }
    }

    public static void Command(string verb, string argument)
    {
        switch (verb)
        {
            case "wait":
                StandIn.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "click":
                Console.WriteLine(Target(argument).GetComponent<Button>().Click() ? "clicked " + argument : argument + " does not respond");
                break;
            case "press":
                foreach (IPointerDownHandler handler in Target(argument).GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
                break;
            case "release":
                foreach (IPointerUpHandler handler in Target(argument).GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
                StandIn.Step();
                break;
            case "axis":
                string[] parts = argument.Split(' ');
                Input.SetAxis(parts[0], float.Parse(parts[1], CultureInfo.InvariantCulture));
                break;
            case "enter":
                Meet(argument, "OnTriggerEnter");
                break;
            case "exit":
                Meet(argument, "OnTriggerExit");
                break;
            case "hit":
                Meet(argument, "OnCollisionEnter");
                break;
            case "show":
                Show();
                break;
            default:
                Console.WriteLine("commands: wait SECONDS, click NAME, press NAME, release NAME, key NAME, axis NAME VALUE, enter NAME, exit NAME, hit NAME, show");
                break;
        }
    }

    /// <summary>The object of that name, or the level button that starts that level.</summary>
    public static GameObject Target(string name)
    {
        GameObject found = StandIn.Find(name);
        if (found != null) return found;
        foreach (LevelButtonScript button in UnityEngine.Object.FindObjectsOfType<LevelButtonScript>())
        {
            if (button.LevelName == name) return button.gameObject;
        }
        throw new ArgumentException("no object named " + name);
    }

    /// <summary>The bus meets the named trigger or collider; both sides hear of it, as in the engine.</summary>
    public static void Meet(string name, string message)
    {
        GameObject other = Target(name);
        GameObject bus = StandIn.Find("Bus");
        Collider busCollider = bus.transform.GetChild(bus.transform.childCount - 1).GetChild(1).GetComponent<Collider>();
        if (message == "OnCollisionEnter")
        {
            other.SendMessage(message, new Collision { gameObject = busCollider.gameObject });
            bus.SendMessage(message, new Collision { gameObject = other });
        }
        else
        {
            other.SendMessage(message, busCollider);
            bus.SendMessage(message, other.GetComponent<Collider>());
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", coins " + PlayerPrefManager.GetCoinNum() + ", time scale " + Time.timeScale);
        foreach (GameObject go in Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject))
        {
            if (!go.activeInHierarchy) continue;
            if (go.name.EndsWith("Panel")) Console.WriteLine("  panel " + go.name);
            Text text = go.GetComponent<Text>();
            if (text != null && text.text != "") Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " "));
        }
    }
}
