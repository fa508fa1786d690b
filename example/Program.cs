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
    /// <summary>
    /// Reads standard input one line at a time. Each line that is not blank or a comment is echoed
    /// with "&gt; " and then run through Command. A command that throws is reported with "! " and
    /// the next line is still read.
    /// </summary>
    public static void Main()
    {
        Scenes.Start();
        SceneManager.LoadScene(Scenes.Loading);
        string line;
        // Application.hasQuit is tested before the next read, so once the game quits no further
        // line is consumed. End of input (ReadLine returning null) also ends the loop.
        while (!Application.hasQuit && (line = Console.ReadLine()) != null)
        {
            // Splitting into at most two parts keeps the argument whole. For example, "axis
            // Vertical 1" gives the verb "axis" and the argument "Vertical 1", which the axis case
            // then splits again.
            string[] words = line.Trim().Split(' ', 2);
            // Lines that are empty after trimming, or whose first word starts with "#", are
            // skipped without being echoed.
            if (words[0].Length == 0 || words[0].StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            try
            {
                // This runs before every command and sits inside the try, so a failure here is
                // printed like a failing command.
                StandIn.StartScripts();
                Command(words[0], words.Length > 1 ? words[1] : "");
            }
            catch (Exception e)
            {
                // Parse errors, unknown key names and the ArgumentException from Target all end up
                // here. Only the message is printed, and the session goes on.
                Console.WriteLine("! " + e.Message);
            }
        }
    }

    public static void Command(string verb, string argument)
    {
        // Each verb maps to one action. Any other verb, including a lone argument-less word,
        // prints the usage line.
        switch (verb)
        {
            case "wait":
                // The invariant culture makes "wait 0.5" mean half a second whatever the machine's
                // locale.
                StandIn.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                break;
            case "click":
                // The Boolean from Button.Click chooses between the two lines that are printed. A
                // target with no Button component fails before that, and Main prints the
                // exception.
                Console.WriteLine(Target(argument).GetComponent<Button>().Click() ? "clicked " + argument : argument + " does not respond");
                break;
            case "press":
                // Every component on the target that implements IPointerDownHandler gets a fresh,
                // empty event. The brake button's PointerRelay receives its press this way.
                foreach (IPointerDownHandler handler in Target(argument).GetComponents<IPointerDownHandler>()) handler.OnPointerDown(new PointerEventData());
                break;
            case "release":
                foreach (IPointerUpHandler handler in Target(argument).GetComponents<IPointerUpHandler>()) handler.OnPointerUp(new PointerEventData());
                break;
            case "key":
                // The key name must match a KeyCode member exactly, since Enum.Parse is called
                // without ignoreCase. One StandIn.Step follows the press.
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument));
                StandIn.Step();
                break;
            case "axis":
                string[] parts = argument.Split(' ');
                // "axis Horizontal -1" sets Horizontal to -1. A missing value throws on parts[1]
                // and is reported by Main.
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
        // Lookup by name comes first. The level buttons are scanned only when nothing has that
        // name, so an object named like a level hides that level's button.
        GameObject found = StandIn.Find(name);
        if (found != null) return found;
        foreach (LevelButtonScript button in UnityEngine.Object.FindObjectsOfType<LevelButtonScript>())
        {
            if (button.LevelName == name) return button.gameObject;
        }
        throw new ArgumentException("no object named " + name);
    }

    /// <summary>The bus meets the named trigger or collider; both sides hear of it, as in the engine.
    /// A collision's contact is the point of the other's box nearest the bus, its normal toward the bus.</summary>
    public static void Meet(string name, string message)
    {
        GameObject other = Target(name);
        // An inactive target gets no message at all, and neither does the bus.
        if (!other.activeInHierarchy)
        {
            Console.WriteLine(name + " is not there");
            return;
        }
        GameObject bus = StandIn.Find("Bus");
        // The bus's collider is taken as child 1 of the bus's last child. This matches the body
        // layout built by Scenes.Body, where index 1 is the "Collider" child.
        Collider busCollider = bus.transform.GetChild(bus.transform.childCount - 1).GetChild(1).GetComponent<Collider>();
        if (message == "OnCollisionEnter")
        {
            Vector3 busPoint = busCollider.transform.position;
            Vector3 point = other.transform.position;
            BoxCollider box = other.GetComponent<BoxCollider>();
            if (box != null)
            {
                // The contact point is found by moving the bus's point into the box's local space,
                // clamping each axis to the half size and moving back. Take an unrotated, unscaled
                // box of size (2,2,2) with center (0,0,0) at the origin, and the bus at (5,0,0).
                // Local is (5,0,0), the clamp gives (1,0,0), and the point is (1,0,0). Without a
                // BoxCollider, the point stays at the other object's position.
                Vector3 local = other.transform.InverseTransformPoint(busPoint) - box.center;
                Vector3 half = box.size / 2;
                point = other.transform.TransformPoint(box.center + new Vector3(Mathf.Clamp(local.x, -half.x, half.x), Mathf.Clamp(local.y, -half.y, half.y), Mathf.Clamp(local.z, -half.z, half.z)));
            }
            // The normal points from the contact toward the bus, giving (1,0,0) in the example
            // above.
            Vector3 normal = (busPoint - point).normalized;
            // Both sides receive the same point. The other object gets the bus collider's object
            // and the reversed normal, and the bus gets the other object and the normal as
            // computed.
            other.SendMessage(message, new Collision { gameObject = busCollider.gameObject, contacts = new[] { new ContactPoint { point = point, normal = -normal } } });
            bus.SendMessage(message, new Collision { gameObject = other, contacts = new[] { new ContactPoint { point = point, normal = normal } } });
        }
        else
        {
            // Trigger messages carry the opposite side's Collider: the bus collider for the
            // target, and the target's own Collider for the bus.
            other.SendMessage(message, busCollider);
            bus.SendMessage(message, other.GetComponent<Collider>());
        }
    }

    static void Show()
    {
        // The header line shows the active scene, the stored coin count and Time.timeScale, so
        // pausing and slow motion can be seen.
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", coins " + PlayerPrefManager.GetCoinNum() + ", time scale " + Time.timeScale);
        // Each object is reached through its Transform; a RectTransform counts as a Transform, so
        // UI objects are listed as well. Inactive objects are skipped.
        foreach (GameObject go in Array.ConvertAll(UnityEngine.Object.FindObjectsOfType<Transform>(), t => t.gameObject))
        {
            if (!go.activeInHierarchy) continue;
            if (go.name.EndsWith("Panel")) Console.WriteLine("  panel " + go.name);
            Text text = go.GetComponent<Text>();
            // Newlines in a text are flattened to spaces so each entry stays on one printed line.
            // Empty texts are left out.
            if (text != null && text.text != "") Console.WriteLine("  " + go.name + ": " + text.text.Replace("\n", " "));
            Slider slider = go.GetComponent<Slider>();
            if (slider != null) Console.WriteLine("  " + go.name + ": " + slider.value);
        }
    }
}
