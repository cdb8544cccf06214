// Plays the engine's part: builds a level as its scene would hold it, runs a frame per input line
// and prints what the level's jobs changed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.Water;

public static class Example
{
    // The joystick takes the drags of presses left of joystickEdge.
    static float joystickEdge;
    /// <summary>
    /// True while the current press began left of joystickEdge; set by press, cleared by release
    /// and by Build, it decides whether drags and the release reach joystick.
    /// </summary>
    static bool joystickPressed;
    /// <summary>
    /// Set by each level's builder; Step calls it with true for a joystick drag and with false when
    /// a joystick press is released.
    /// </summary>
    static Action<bool> joystick;
    /// <summary>
    /// Verbs Step hands to the level, each given the line's one number, or 0 when the line has
    /// none; replaced on every build.
    /// </summary>
    static Dictionary<string, Action<float>> buttons;
    static Func<string> status;

    /// <summary>
    /// Takes the level from the first argument, 0 without one, and answers each line of standard
    /// input until it ends; a non-numeric argument makes int.Parse throw.
    /// </summary>
    public static void Main(string[] args)
    {
        Start(args.Length == 0 ? 0 : int.Parse(args[0]));
        for (string line; (line = Console.ReadLine()) != null;)
        {
            Console.WriteLine(Step(line));
        }
    }

    public static void Start(int level)
    {
        // Float parsing in Step and the two-decimal formatting in the status lines then use '.'
        // whatever the machine's culture, which the expected strings in the tests rely on.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // Set before Engine.Start, which builds the level through it; a level asked for later with
        // Application.LoadLevel is built through it too.
        Engine.LevelBuilder = Build;
        Engine.Start(level);
    }

    // press X Y, drag X Y, release, wait N, or a button and its argument.
    public static string Step(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float[] n = words.Skip(1).Select(s => float.TryParse(s, out float v) ? v : float.NaN).ToArray();
        // An argument that doesn't parse becomes NaN and blanks the verb, which matches no branch,
        // so the line is refused: "Jump high" gives n = [NaN] and "can't read: Jump high".
        string verb = words.Length == 0 || n.Any(float.IsNaN) ? "" : words[0];
        Action events = null;
        int frames = 1;
        // A press puts the button down and decides, by its x against joystickEdge, who gets the
        // drags until the release; it then falls through to the move below.
        if (verb == "press" && n.Length == 2)
        {
            Input.held = true;
            joystickPressed = n[0] < joystickEdge;
        }
        if ((verb == "press" || verb == "drag") && n.Length == 2)
        {
            Input.mousePosition = new Vector3(n[0], n[1], 0);
            // Only a drag of a joystick press calls joystick; a press, or a drag of another press,
            // just moves the pointer, which Input turns into the frame's delta while the button is
            // held.
            events = verb == "drag" && joystickPressed ? () => joystick(true) : null;
        }
        else if (verb == "release" && n.Length == 0)
        {
            Input.held = false;
            events = joystickPressed ? () => joystick(false) : null;
            joystickPressed = false;
        }
        else if (verb == "wait" && n.Length == 1 && n[0] >= 1)
        {
            frames = (int)n[0];
        }
        else if (buttons.TryGetValue(verb, out Action<float> button) && n.Length < 2)
        {
            // A missing argument gives 0, so "Jump" passes 0 and "Jump 300" passes 300.
            events = () => button(n.FirstOrDefault());
        }
        else
        {
            return "can't read: " + line;
        }
        int level = Application.loadedLevel;
        for (int i = 0; i < frames; i++)
        {
            // The line's events run in the first frame only, after Update; with wait N, frames
            // after a level change run in the new level.
            Engine.Frame(i == 0 ? events : null);
        }
        return Application.loadedLevel != level ? "level " + Application.loadedLevel : status();
    }

    static GameObject Make(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var o = new GameObject(name);
        o.transform.position = new Vector3(x, y, z);
        o.transform.SetParent(parent?.transform);
        return o;
    }

    /// <summary>
    /// Level 1 builds the cat level; every other number builds the firefly level.
    /// </summary>
    static void Build(int level)
    {
        // A 40 by 1 by 40 solid box centred at y -0.5, so its top is at y 0 in every level.
        Make("Ground", 0, -0.5f, 0).AddComponent<Collider>().size = new Vector3(40, 1, 40);
        var knob = Make("Jostic").AddComponent<Image>();
        knob.rectTransform.position = new Vector3(150, 150, 0);
        joystickPressed = false;
        (level == 1 ? (Action<Image>)BuildCat : BuildFireflies)(knob);
    }

    static void BuildCat(Image knob)
    {
        GameObject spawner = Make("CateSpawn", 0, 0.5f, 0), cam = Make("Cam", 0, 1.5f, -3, spawner);
        spawner.transform.rotation = Quaternion.Euler(0, 30, 0);
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        knob.transform.SetParent(Make("Canvas", parent: spawner).transform);

        GameObject cate = Make("Cate");
        // Out of the scene, the template gets no frames and neither Find nor the tag search below
        // sees it.
        Engine.Scene.Remove(cate);
        cate.tag = "Player";
        cate.AddComponent<Rigidbody>();
        cate.AddComponent<Collider>();
        cate.AddComponent<Animator>();
        var controller = cate.AddComponent<CateController>();
        controller.Jostic = knob;
        controller.RasToGroond = 0.6f;
        spawner.AddComponent<CateSpawn>().Cate = cate;

        // Searched on each call rather than held: the template is out of the scene, so this finds
        // whatever Player-tagged object is in it at the time.
        Func<CateController> cat = () => GameObject.FindGameObjectWithTag("Player").GetComponent<CateController>();
        // Presses left of x 220 drive the joystick: in the tests a press at x 200 leaves the
        // camera alone and one at x 300 turns it.
        joystickEdge = 220;
        joystick = drag => cat().CoordinatJostic(drag);
        buttons = new() { ["Jump"] = v => cat().Jump((int)v) };
        status = () =>
        {
            Transform t = cat().transform;
            var animator = t.GetComponent<Animator>();
            return $"cat {t.position} velocity {t.GetComponent<Rigidbody>().velocity} facing {t.forward} walk {animator.GetBool("IsWalk")} jump {animator.GetBool("IsJump")} speed {animator.speed} camera {cam.transform.forward} knob {knob.rectTransform.position}";
        };
    }

    static void BuildFireflies(Image knob)
    {
        GameObject pivot = Make("CamPivot"), camera = Make("Camera", 0, 2, -5, pivot);
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(20, 0, 0);
        var view = camera.AddComponent<Camera>();
        GameObject player = Make("Player", 0, 0.5f, 0);
        player.AddComponent<Rigidbody>().useGravity = false;
        player.AddComponent<Collider>();
        GameObject[] skins = { Make("Skin0", parent: player), Make("Skin1", parent: player), Make("Skin2", parent: player) };
        skins[1].SetActive(false);
        skins[2].SetActive(false);
        GameObject controls = Make("PanelUpr"), pause = Make("PanelStopa"), music = Make("AL");
        pause.SetActive(false);
        var score = Make("OkhiPanel").AddComponent<Text>();
        var zoom = Make("ZPO").AddComponent<Slider>();
        var controller = player.AddComponent<MyController>();
        Valuei val = controller.Val = new Valuei { Danger = new string[1], MaxKolVoOci = 3 };
        controller.Objects = new Objects
        {
            CamPivot = pivot, Jostic = knob, OkhiPanel = score, PanelUpr = controls, PanelStopa = pause,
            PlayerVid = skins, AL = music, Camera = camera, ZPO = zoom
        };
        for (int i = 0; i < val.MaxKolVoOci; i++)
        {
            GameObject firefly = Make("Firefly", 0, 0.5f, 2 + i);
            firefly.tag = val.TagIsSvetlichoc;
            firefly.AddComponent<Collider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        }
        GameObject fire = Make("Fire", -3, 0.5f, 0);
        fire.tag = "Fire";
        // A trigger: bodies pass through it and get OnTriggerStay each frame they overlap, instead
        // of resting on it.
        fire.AddComponent<Collider>().isTrigger = true;

        GameObject light = Make("Light", 0, 5, 0), water = Make("Water", 0, 0, 10);
        light.transform.rotation = Quaternion.Euler(50, -30, 0);
        // The material is needed because PlanarReflection writes _ReflectionTex into its
        // WaterBase's sharedMaterial.
        water.AddComponent<WaterBase>().sharedMaterial = new Material();
        water.AddComponent<PlanarReflection>();
        water.AddComponent<SpecularLighting>().specularLight = light.transform;
        water.AddComponent<GerstnerDisplace>();
        Make("WaterTile", 0, 0, 10, water).AddComponent<WaterTile>();

        joystickEdge = 260;
        joystick = drag => (drag ? (Action)controller.OnDragJos : controller.OnUpJos)();
        buttons = new()
        {
            ["OnStop"] = v => controller.OnStop(),
            ["MuzonVL"] = v => controller.MuzonVL(),
            ["DrugIgrok"] = v => controller.DrugIgrok((int)v),
            ["zoom"] = v => { zoom.value = v; controller.ZP(); }
        };
        // Skins lists the indices of active skins, such as "0" at the start; reflection reads the
        // object named Reflection Camera, which PlanarReflection makes the first time it renders.
        status = () => $"player {player.transform.position} velocity {player.GetComponent<Rigidbody>().velocity} knob {knob.rectTransform.position} {score.text} health {val.Heath} controls {controls.activeInHierarchy} pause {pause.activeInHierarchy} skins {string.Join(",", Enumerable.Range(0, 3).Where(i => skins[i].activeInHierarchy))} pivot {pivot.transform.forward} music {music.activeInHierarchy} fov {view.fieldOfView} time {Time.timeScale} displacement {Shader.IsKeywordEnabled("WATER_VERTEX_DISPLACEMENT_ON")} reflection {GameObject.Find("Reflection Camera").transform.position}";
    }
}
