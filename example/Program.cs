// The example does the engine's part: it builds the arena's objects as the game's scene holds them,
// then reads timed input lines (TIME VERB ...) from standard input and steps the loop until a level load is asked for.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Arena
{
    // The verbs of the input lines, with the number of words a line of each has.
    static readonly Dictionary<string, int> verbs = new Dictionary<string, int>
    {
        ["axis"] = 4, ["show"] = 3, ["OnTriggerEnter2D"] = 4, ["OnCollisionEnter2D"] = 4, ["OnCollisionExit2D"] = 4
    };

    // The scene's objects, with the values that Unity's inspector sets.
    public static void Build()
    {
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>().backgroundColor = Color.white;
        GameObject destructor = Make("Destructor");
        destructor.AddComponent<DestructorScript>();
        // Each decor stays kinematic until the bar drops it.
        for (int i = 1; i <= 4; i++)
            Make("Decor" + i, null, "DestructibleDecor").AddComponent<Rigidbody2D>().isKinematic = true;
        GameObject wakBar = Make("WakBar");
        WakBarManager wakBarManager = wakBar.AddComponent<WakBarManager>();
        wakBarManager.destructor = destructor;
        wakBarManager.rediusRatio = 0.1f;

        GameObject timeline = Make("Timeline");
        Make("timeline_sprite", timeline).AddComponent<SpriteRenderer>().transform.localScale = new Vector3(10, 1, 1);
        GameObject timelineManager = Make("TimelineManager");
        // The stub clip lasts samples over frequency, 116000 / 1000 = 116 s.
        timelineManager.AddComponent<AudioSource>().clip = AudioClip.Create("song", 116000, 1, 1000, false);
        TimeLineManager timeLineManager = timelineManager.AddComponent<TimeLineManager>();
        timeLineManager.timeline = timeline;
        // Inactive and unparented, so the loop never runs these prefabs and Find never returns
        // them.
        timeLineManager.hitTimePrefab = Make("HitTime", null, "Untagged", false);
        timeLineManager.cursorPrefab = Make("Cursor", null, "Untagged", false);

        GameObject platform = Make("Platform");
        platform.AddComponent<ShakePlatform>();
        platform.AddComponent<Animator>();
        platform.AddComponent<Rigidbody2D>().isKinematic = true;
        Make("Void").AddComponent<VoidFallTrigger>();

        GameManager gameManager = Make("GameManager").AddComponent<GameManager>();
        gameManager.playersPrefab = new[] { Fighter("Player1"), Fighter("Player2") };
        gameManager.spawns = new[] { Make("Spawn1"), Make("Spawn2") };
        gameManager.spawns[0].transform.position = new Vector3(-2, 0, 0);
        gameManager.spawns[1].transform.position = new Vector3(2, 0, 0);
        gameManager.wakbarManager = wakBar;
    }

    /// <summary>
    /// The object registers itself in the scene list on construction; a null parent leaves it at
    /// the root.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        GameObject o = new GameObject(name) { tag = tag, active = active };
        if (parent != null) o.transform.parent = parent.transform;
        return o;
    }

    static GameObject Box(string name, GameObject parent, string tag = "Untagged", bool active = true)
    {
        GameObject o = Make(name, parent, tag, active);
        o.AddComponent<BoxCollider2D>();
        return o;
    }

    // A fighter's prefab, kept inactive.
    static GameObject Fighter(string name)
    {
        GameObject fighter = Make(name, null, "Player", false);
        fighter.AddComponent<Rigidbody2D>();
        fighter.AddComponent<Animator>();
        fighter.AddComponent<BoxCollider2D>();
        PlayerController controller = fighter.AddComponent<PlayerController>();
        fighter.AddComponent<FightManager>();
        // Weapon and the three parry boxes start inactive, out of Find's reach until turned on.
        controller.attackcollider = Box("Weapon", fighter, "Weapon", false);
        controller.colliderPhysicLow = Box("Low", fighter, "Untagged", false);
        controller.colliderPhysicMedium = Box("Medium", fighter, "Untagged", false);
        controller.colliderPhysicHigh = Box("High", fighter, "Untagged", false);
        foreach (GameObject parry in new[] { controller.colliderPhysicLow, controller.colliderPhysicMedium, controller.colliderPhysicHigh })
            parry.AddComponent<paradeTrigger>();
        controller.colliderPhysicIdle = Box("Idle", fighter);
        Box("Hurt", fighter).AddComponent<triggerDammage>();
        controller.speedX = 3;
        controller.speedMinX = -3;
        controller.speedMaxX = 3;
        controller.jumpForce = 6;
        controller.fwdRaycastLength = 0.5f;
        controller.attackDuration = 0.3f;
        return fighter;
    }

    public static void Main()
    {
        // Invariant culture makes parsing and printed times use a dot as the decimal mark on any
        // locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Build();
        var lines = new List<KeyValuePair<float, string[]>>();
        string line;
        // n counts blank lines too, so reported line numbers match the input.
        for (int n = 1; (line = Console.ReadLine()) != null; n++)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Rejoins a show target holding spaces: '1.5 show Main Camera' becomes [1.5, show,
            // Main Camera], the three words the table wants.
            if (words.Length > 3 && words[1] == "show")
                words = new[] { words[0], words[1], string.Join(" ", words.Skip(2)) };
            // Kept only if the time parses, the verb is known, the word count matches and an axis
            // value parses; blank lines drop silently.
            if (words.Length > 1 && float.TryParse(words[0], out float time) && verbs.TryGetValue(words[1], out int count)
                && count == words.Length && (words[1] != "axis" || float.TryParse(words[3], out _)))
                lines.Add(new KeyValuePair<float, string[]>(time, words));
            else if (words.Length > 0)
                Console.WriteLine("line " + n + " skipped, cannot read: " + line);
        }
        // OrderBy is stable, so same-time lines keep their input order.
        lines = lines.OrderBy(l => l.Key).ToList();

        float now = 0;
        // Each pass applies the lines due at the current Time.time, then steps, so time-0 lines
        // land before the first Awake and Start.
        for (int next = 0; Application.levelToLoad == null; Loop.Step())
        {
            now = Time.time;
            // Steps are 0.02 s apart: a line at 0.05 is applied when Time.time is 0.06.
            while (next < lines.Count && lines[next].Key <= now)
                Apply(lines[next++].Value);
        }
        // now holds the time at which the loading step began.
        Console.WriteLine("level " + Application.levelToLoad + " loaded at " + now.ToString("0.00") + " s");
    }

    static void Apply(string[] words)
    {
        if (words[1] == "axis")
        {
            Input.axes[words[2]] = float.Parse(words[3]);
            return;
        }
        GameObject receiver = GameObject.Find(words[2]), other = words.Length == 4 ? GameObject.Find(words[3]) : null;
        // Triggers get the other object's first Collider2D, collisions a Collision2D wrapping it.
        object contact = words[1] == "OnTriggerEnter2D" ? other?.GetComponent<Collider2D>() : other == null ? null : new Collision2D { gameObject = other };
        // && binds before ||: a four-word line is also skipped when the other object is missing
        // or, for a trigger, has no collider.
        if (receiver == null || words.Length == 4 && contact == null)
            Console.WriteLine(Time.time.ToString("0.00") + " s, skipped, no object in play (or no collider) for: " + string.Join(" ", words));
        else if (words[1] == "show")
            Show(receiver, "");
        else
            receiver.SendMessage(words[1], contact);
    }

    // Prints an object and its children: active, position, scale and its components' state.
    static void Show(GameObject o, string indent)
    {
        Console.WriteLine(indent + o.name + " active=" + o.active + " position=" + o.transform.position + " scale=" + o.transform.localScale);
        foreach (Component component in o.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            var state = new List<object>();
            if (component is Behaviour behaviour) state.Add("enabled=" + behaviour.enabled);
            // Stops at the first type MonoBehaviour derives from, so a script shows only its own
            // fields and Animator its parameter table.
            for (Type t = component.GetType(); !t.IsAssignableFrom(typeof(MonoBehaviour)); t = t.BaseType)
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object value = field.GetValue(component);
                    // Dictionaries print as pairs like run=2, other collections as a count like
                    // [2].
                    state.Add(field.Name + "=" + (value is UnityEngine.Object u ? u.name : value is IDictionary d ? string.Join(" ", d.Keys.Cast<object>().Select(k => k + "=" + d[k]))
                        : value is ICollection c ? "[" + c.Count + "]" : value));
                }
            Console.WriteLine(indent + "  " + component.GetType().Name + ": " + string.Join(" ", state));
        }
        foreach (Transform child in o.transform)
            Show(child.gameObject, indent + "  ");
    }
}
