// Plays Unity's part for the scripts in src/: builds the scenes in code on the engine stand-in,
// runs frames, and turns typed commands into taps and contacts.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    static void Main(string[] args)
    {
        // With fewer than two arguments both sizes fall back to 1920 by 1080, so a lone width is
        // ignored; int.Parse throws on a size that is not a number. Commands are then read one
        // line at a time until input ends.
        Start(args.Length > 1 ? int.Parse(args[0]) : 1920, args.Length > 1 ? int.Parse(args[1]) : 1080);
        for (string line; (line = Console.ReadLine()) != null;)
            Do(line);
    }

    /// <summary>
    /// buildScene must be set before LoadScene, which calls it at once. The single Step run
    /// afterwards is one frame (0.02 / 0.02 rounds to 1), which gives the new scene's scripts their
    /// Awake and Start.
    /// </summary>
    public static void Start(int width, int height)
    {
        Screen.width = width;
        Screen.height = height;
        Application.bundleIdentifier = "com.example.ragdollball";
        SceneManager.buildScene = Build;
        SceneManager.LoadScene("Home");
        Engine.Run(Engine.Step);
    }

    /// <summary>
    /// Runs one typed command; a tap or a contact is followed by one frame.
    /// </summary>
    public static void Do(string line)
    {
        // Empty entries are dropped, so repeated spaces between words do no harm.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A command needs a verb and at least one more word; anything shorter is ignored without a
        // message.
        if (words.Length < 2)
            return;
        string[] names = words.Skip(1).ToArray();
        // For "click RR Player stopMovement", names is [RR, Player, stopMovement], head is "RR
        // Player" and last is "stopMovement": object names may hold spaces, and the last word is
        // the method, angle or seconds.
        string last = words[words.Length - 1], head = string.Join(" ", names.Take(names.Length - 1));
        // The invariant culture makes "0.24" parse with its dot on any machine; a last word that
        // is not a number gives 0, so "wait x" runs Round(0) = 0 frames.
        float number = float.TryParse(last, CultureInfo.InvariantCulture, out float parsed) ? parsed : 0;
        try
        {
            switch (words[0])
            {
                // "wait 0.3" runs Round(0.3 / 0.02) = 15 frames, and returns so that no extra
                // frame follows.
                case "wait": Engine.Run(number); return;
                // show takes every word after the verb as one name, finds inactive objects too,
                // and runs no frame.
                case "show": Show(Named(string.Join(" ", names), true)); return;
                // The method is sent with no argument to every MonoBehaviour of the first active
                // object of that name.
                case "click": Named(head, false).SendMessage(last); break;
                // The angle is set absolutely, not added, and Transform wraps it into 0 to 360, so
                // -10 reads back as 350.
                case "turn": Named(head, false).transform.eulerAngles = new Vector3(0, 0, number); break;
                case "enter": Contact(names, "OnTriggerEnter2D"); break;
                case "exit": Contact(names, "OnTriggerExit2D"); break;
                case "hit": Contact(names, "OnCollisionEnter2D"); break;
                default: Console.WriteLine("Unknown command: " + words[0]); return;
            }
            // Taps and contacts are followed by this frame, so Update and any Invoke now due run
            // before the next command.
            Engine.Run(Engine.Step);
        }
        catch (ArgumentException exception)
        {
            // A failed lookup from Named or Contact prints its message and skips the frame.
            Console.WriteLine(exception.Message);
        }
    }

    /// <summary>
    /// Only show passes true; click and turn reach active objects alone, so the error text names
    /// the object "active" in that case.
    /// </summary>
    static GameObject Named(string name, bool inactiveToo)
    {
        GameObject found = Engine.Find(name, inactiveToo);
        if (found == null)
            throw new ArgumentException("No " + (inactiveToo ? "" : "active ") + "object named " + name);
        return found;
    }

    // Two names, each of which may hold spaces, split where both are objects: the second touches
    // the first, by its Collider2D, or in a Collision2D for a hit.
    static void Contact(string[] names, string message)
    {
        // Splits are tried from the shortest first name up, and the first split where both halves
        // are found wins. "enter Left LL Player" tries "Left" with "LL Player" first. The message
        // goes to the first object only.
        for (int split = 1; split < names.Length; split++)
        {
            GameObject first = GameObject.Find(string.Join(" ", names.Take(split)));
            GameObject second = GameObject.Find(string.Join(" ", names.Skip(split)));
            if (first != null && second != null)
            {
                // A trigger gets the second object's first Collider2D, which is null when it has
                // none; a hit gets a new Collision2D naming the second object.
                first.SendMessage(message, message == "OnCollisionEnter2D" ? new Collision2D { gameObject = second } : second.GetComponent<Collider2D>());
                return;
            }
        }
        // This is also reached with a single name, since the loop then has no split to try.
        throw new ArgumentException("No two active objects in " + string.Join(" ", names));
    }

    static void Show(GameObject shown)
    {
        Transform transform = shown.transform;
        Console.WriteLine(shown.name + ": active " + shown.activeSelf + ", position " + transform.position
            + ", scale " + transform.localScale + ", angle " + transform.eulerAngles.z);
        // DeclaredOnly leaves out inherited members such as gameObject and transform, so each line
        // lists only what the component's own class declares.
        BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        foreach (Component component in shown.GetComponents<Component>())
        {
            Type type = component.GetType();
            var values = type.GetFields(flags).Select(f => f.Name + " " + Text(f.GetValue(component)))
                .Concat(type.GetProperties(flags).Select(p => p.Name + " " + Text(p.GetValue(component))));
            Console.WriteLine("  " + type.Name + ": " + string.Join(", ", values));
        }
    }

    /// <summary>
    /// Objects and components are printed by their object's name, arrays recursively element by
    /// element, null as "none", and numbers in the invariant culture.
    /// </summary>
    static string Text(object value)
    {
        if (value is GameObject gameObject)
            return gameObject.name;
        if (value is Component component)
            return component.gameObject.name;
        if (value is Array array)
            return "[" + string.Join(", ", array.Cast<object>().Select(Text)) + "]";
        return value == null ? "none" : Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    static void Build(string scene)
    {
        // Both menu scenes get the same three objects. UISoundPrefab is kept out of the scene, and
        // its AudioSource is added to that same object, so anything later copied from it has one.
        if (scene == "Home" || scene == "GameModeSelection")
        {
            new GameObject("GlobalScript").AddComponent<GlobalScript>();
            new GameObject("Social").AddComponent<Social>();
            Home home = new GameObject("Home").AddComponent<Home>();
            home.SelectUI = Make("SelectUI", null, 0);
            home.UISoundPrefab = Engine.Prefab("UISound");
            home.UISoundPrefab.AddComponent<AudioSource>();
            return;
        }
        // Every other scene name builds the court; only "One Player" adds LeftSide at the end.
        GameObject camera = new GameObject("Main Camera");
        camera.AddComponent<Camera>().orthographic = true;
        PixelPerfectCamera fit = camera.AddComponent<PixelPerfectCamera>();
        fit.refWidth = 1920;
        fit.refHieght = 1080;
        GameObject ball = new GameObject("Ball");
        ball.transform.position = new Vector3(-3.8f, 4.5f, 0);
        ball.AddComponent<Collider2D>();
        ball.AddComponent<Rigidbody2D>();
        new GameObject("Ground").AddComponent<PlayerJump>();
        // The prefab stays outside the scene. Only its copy, renamed "players", is found by name,
        // while the zones hold the prefab itself to build new players from.
        GameObject prefab = Players(ball);
        UnityEngine.Object.Instantiate(prefab).name = "players";

        GameObject listenerObject = new GameObject("Listener");
        Listener listener = listenerObject.AddComponent<Listener>();
        // This runs after the copy is made, so the listener points at the players in the scene and
        // not at the prefab's players.
        listener.players = new[] { "LL Player", "LR Player", "RL Player", "RR Player" }.Select(GameObject.Find).ToArray();
        listener.pausePanel = new GameObject("PausePanel");
        listener.pausePanel.SetActive(false);
        // Scale 0 hides these panels; the tests read their x scale to tell whether they are
        // showing.
        GameObject point = Make("Point", null, 0), finish = Make("FinishPanel", null, 0), resume = Make("ResumeAdPanel", null, 0);
        Text winner = new GameObject("Winner").AddComponent<Text>();

        // Both zones share the point sign, panels, winner text, listener and players prefab. Each
        // zone gets its own score text starting at "0", a sound, and a sprite that starts hidden.
        GameObject Zone(string name, string scoreName)
        {
            GameObject zone = new GameObject(name);
            PointDetection detection = zone.AddComponent<PointDetection>();
            detection.score = new GameObject(scoreName).AddComponent<Text>();
            detection.score.text = "0";
            detection.point = point;
            detection.players = prefab;
            detection.Listener = listenerObject;
            detection.finishPanel = finish;
            detection.resumeAdPanel = resume;
            detection.winner = winner;
            zone.AddComponent<AudioSource>();
            zone.AddComponent<SpriteRenderer>().enabled = false;
            return zone;
        }
        Chance chance = resume.AddComponent<Chance>();
        chance.resumeAdPanel = resume;
        chance.finishPanel = finish;
        // The Left zone writes "Red Score" and the Right zone "Blue Score".
        chance.left = Zone("Left", "Red Score");
        chance.right = Zone("Right", "Blue Score");
        new GameObject("Ads").AddComponent<Ads_Script>();
        if (scene == "One Player")
            new GameObject("LeftSide").AddComponent<LeftSideDetection>().Listener = listenerObject;
    }

    // The players prefab: the left pair LL and LR, the right pair RL and RR, each with two hands.
    static GameObject Players(GameObject ball)
    {
        // Not in the scene, so these players are not found by name until the prefab is copied.
        GameObject players = Engine.Prefab("players");
        string[] sides = { "LL", "LR", "RL", "RR" };
        for (int index = 0; index < sides.Length; index++)
        {
            GameObject player = Make(sides[index] + " Player", players, 1);
            player.tag = "players";
            // Index 0 to 3 puts LL, LR, RL and RR at x = -7.5, -2.5, 2.5 and 7.5.
            player.transform.position = new Vector3(index * 5 - 7.5f, 0, 0);
            player.AddComponent<Collider2D>();
            player.AddComponent<Rigidbody2D>();
            PlayerMovement2D movement = player.AddComponent<PlayerMovement2D>();
            // Both hands are children of the player, so Instantiate copies them and relinks this
            // array to the copies.
            movement.children = new[] { Hand(sides[index] + " Hand 1", player), Hand(sides[index] + " Hand 2", player) };
            movement.tennisBall = ball;
            movement.motorSpeedLimit = new[] { 400, -400 };
            movement.minJump = 8;
            movement.maxJump = 12;
            Equilbrium balance = player.AddComponent<Equilbrium>();
            balance.presentCoefficient = 2;
            balance.pastCoefficient = 0.5f;
            balance.futureCoefficient = 0.01f;
            player.AddComponent<Grounded>();
        }
        return players;
    }

    static GameObject Hand(string name, GameObject player)
    {
        GameObject hand = Make(name, player, 1);
        hand.AddComponent<HingeJoint2D>();
        hand.AddComponent<Rigidbody2D>();
        return hand;
    }

    /// <summary>
    /// Assigning parent moves the object from the scene root into the parent's children. The
    /// uniform scale lets callers read x alone.
    /// </summary>
    static GameObject Make(string name, GameObject parent, float scale)
    {
        GameObject made = new GameObject(name);
        if (parent != null)
            made.transform.parent = parent.transform;
        made.transform.localScale = new Vector3(scale, scale, scale);
        return made;
    }
}
