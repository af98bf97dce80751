/*
 * The start: does the engine's part for the app's two levels. It registers a builder for level1
 * and HelloAR_02 that lays each level out as its scripts expect, loads level1, and turns the
 * commands read from standard input, one a line, into frames, taps, touches and what the camera
 * sees. Textures are named blank placeholders; sounds and videos have lengths in seconds.
 */
using System.Globalization;
using EasyAR;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Image targets that Scene registered under their names, for the show and lose commands. An
    /// unknown name throws KeyNotFoundException, which Run catches and reports as unreadable.
    /// </summary>
    static readonly Dictionary<string, ImageTargetBaseBehaviour> targets = new Dictionary<string, ImageTargetBaseBehaviour>();

    public static void Main()
    {
        // Start must run first, because it registers the builders and builds level1 before any
        // command is read.
        Start();
        string line;
        // The loop stops at the end of input, or after a quit command once Run returns.
        while (!Application.quit && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    /// <summary>Registers the levels' builders and loads level1.</summary>
    public static void Start()
    {
        // Sets the invariant culture, so float.Parse and the printed numbers always use a point.
        // Under a culture with a decimal comma, "0.5" would otherwise fail to parse.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Application.levels["level1"] = BuildLevel1;
        Application.levels["HelloAR_02"] = BuildHelloAR;
        Application.quit = false;
        // LoadLevel only records the name, and Frame builds the level at its end. The Frame call
        // below therefore builds level1, and the components' Start methods run on the next frame.
        Application.LoadLevel("level1");
        Application.Frame();
    }

    /// <summary>Carries out one command line.</summary>
    public static void Run(string line)
    {
        // Splits on spaces and drops empty entries, so a blank line gives an empty array.
        // FirstOrDefault then returns null, and the line is ignored without a message.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Parses word i as a number. A missing word throws IndexOutOfRangeException and a
        // non-number throws FormatException; both are caught below.
        float F(int i) => float.Parse(w[i]);
        try
        {
            switch (w.FirstOrDefault())
            {
                case null:
                    return;
                case "wait":
                    // Converts seconds to frames of Time.deltaTime (0.02 s) and rounds. For
                    // example, "wait 1" runs 50 frames, and any value under half a frame runs
                    // none.
                    for (int i = (int)Math.Round(F(1) / Time.deltaTime); i > 0; i--)
                    {
                        Application.Frame();
                    }
                    return;
                case "click":
                    // Screen pixels from the bottom left. Frame clears the click at its end, so it
                    // counts for exactly one frame.
                    Input.mousePosition = new Vector3(F(1), F(2), 0);
                    Input.clicked = true;
                    Application.Frame();
                    return;
                case "drag":
                    // One moving finger, measured from the screen's centre (960, 540) on the 1920
                    // by 1080 screen, and its delta is the same offset. For example, "drag 10 0"
                    // puts the finger at (970, 540) with a delta of (10, 0).
                    Input.touches = new[] { new Touch { position = new Vector2(960 + F(1), 540 + F(2)), deltaPosition = new Vector2(F(1), F(2)), phase = TouchPhase.Moved } };
                    Application.Frame();
                    return;
                case "pinch":
                    // Two frames: the fingers first touch down F(1) apart, then move to F(2)
                    // apart. Frame empties the touches after each one, so they must be set again.
                    Input.touches = Fingers(F(1), TouchPhase.Began);
                    Application.Frame();
                    Input.touches = Fingers(F(2), TouchPhase.Moved);
                    Application.Frame();
                    return;
                case "show":
                case "lose":
                    // "show" reports the image coming into view and "lose" reports it leaving.
                    // Neither runs a frame.
                    targets[w[1]].Seen(w[0] == "show");
                    return;
                // When the object cannot be found, this case does not match, so the line falls
                // through to "cannot read". A missing name throws inside the guard and is caught
                // below.
                case "move" when GameObject.Find(w[1]) != null:
                    GameObject.Find(w[1]).transform.position = new Vector3(F(2), F(3), F(4));
                    return;
                case "pause":
                case "resume":
                    // Sends the app to the background for "pause" and brings it back for "resume",
                    // without running a frame.
                    Application.Pause(w[0] == "pause");
                    return;
                case "quit":
                    Application.Quit();
                    return;
                case "look":
                    Look();
                    return;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is KeyNotFoundException)
        {
        }
        // Every handled command returns above. Only an unknown command, a failed move guard or a
        // caught parse or lookup error reaches this line.
        Console.WriteLine("cannot read: " + line);
    }

    /// <summary>Two fingers on the screen's middle row, apart by distance.</summary>
    static Touch[] Fingers(float distance, TouchPhase phase)
    {
        // Places the fingers symmetrically about the centre on row 540. For example, a distance of
        // 200 puts them at x 860 and x 1060.
        return new[] { -1, 1 }.Select(side => new Touch { position = new Vector2(960 + side * distance / 2, 540), phase = phase }).ToArray();
    }

    /// <summary>Prints the last frame's GUI, every active object under its parent, and the volume.</summary>
    static void Look()
    {
        // Frame clears this list before OnGUI, so it holds only the draws of the last frame.
        foreach (var (kind, name, rect) in GUI.drawn)
        {
            Console.WriteLine($"{kind} {name} {rect}");
        }
        // Starts from root objects only, because Print walks down into the children.
        foreach (GameObject o in Application.objects.Where(o => o.transform.parent == null))
        {
            Print(o.transform, "");
        }
        Console.WriteLine("volume " + AudioListener.volume);
    }

    static void Print(Transform t, string indent)
    {
        GameObject o = t.gameObject;
        // Returning here also hides the whole subtree below an inactive object.
        if (!o.activeInHierarchy)
        {
            return;
        }
        string line = indent + o.name + " " + t.position;
        // A w of 1 means no rotation. Otherwise it prints where the local forward axis (0, 0, 1)
        // now points.
        if (t.rotation.w != 1)
        {
            line += " facing " + t.rotation * new Vector3(0, 0, 1);
        }
        // Scale is shown only when some axis differs from 1, to four decimals at most.
        if (t.localScale.x != 1 || t.localScale.y != 1 || t.localScale.z != 1)
        {
            line += $" scale ({t.localScale.x:0.####}, {t.localScale.y:0.####}, {t.localScale.z:0.####})";
        }
        if (o.GetComponent<Collider>() != null)
        {
            // The object's centre in screen pixels, rounded, in the same bottom-left coordinates a
            // click command takes.
            Vector3 p = Camera.main.WorldToScreenPoint(t.position);
            line += $" tap at ({p.x:0}, {p.y:0})";
        }
        Animation animation = o.GetComponent<Animation>();
        // The clip stays null until something plays one, so figures that never animated print no
        // clip.
        if (animation?.clip != null)
        {
            line += $" plays {animation.clip} at speed {animation[animation.clip].speed}";
        }
        AudioSource sound = o.GetComponent<AudioSource>();
        if (sound != null)
        {
            line += sound.isPlaying ? " sound playing" : " sound silent";
        }
        VideoPlayerBaseBehaviour video = o.GetComponent<VideoPlayerBaseBehaviour>();
        if (video?.Opened != null)
        {
            // A finished video prints "finished" even when the player also reports not playing;
            // "stopped" covers an opened video that is neither finished nor playing.
            line += $" video {video.Opened} " + (video.Finished ? "finished" : video.Playing ? "playing" : "stopped");
        }
        ImageTrackerBaseBehaviour tracker = o.GetComponent<ImageTrackerBaseBehaviour>();
        if (tracker != null)
        {
            line += tracker.Tracking ? " tracking on" : " tracking off";
        }
        Console.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Print(t.GetChild(i), indent + "  ");
        }
    }

    /// <summary>
    /// A blank texture with only a name, which appears in the look output for the GUI draws.
    /// </summary>
    static Texture Tex(string name) => new Texture { name = name };

    /// <summary>
    /// The parent is set before the position so the offset is local to the parent. With the
    /// defaults, the object sits at the parent's origin.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0)
    {
        GameObject o = new GameObject(name);
        o.transform.parent = parent;
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    /// <summary>
    /// Creates the object through Make, then returns the new component rather than the object.
    /// </summary>
    static T Add<T>(string name, Transform parent, float x = 0, float y = 0, float z = 0) where T : Component, new()
    {
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    /// <summary>A figure with its animation; one that walks also gets a character controller.</summary>
    static GameObject Figure(string name, Transform parent, float x, float z, bool walks = false)
    {
        // A walking figure gets a CharacterController on the same object as its Animation.
        GameObject o = Add<Animation>(name, parent, x, 0, z).gameObject;
        if (walks)
        {
            o.AddComponent<CharacterController>();
        }
        return o;
    }

    /// <summary>A box collider of the given edge, named as the scripts look for it.</summary>
    static Collider Box(string name, Transform parent, float x, float y, float z, float edge = 1)
    {
        // Creates a collider shaped as a cube of side edge, centred on the given local point.
        Collider box = Add<Collider>(name, parent, x, y, z);
        box.size = new Vector3(edge, edge, edge);
        return box;
    }

    /// <summary>The narration, soundA, plays whenever its scene is enabled; soundB waits for a tap.</summary>
    static AudioSource Sound(string name, Transform parent, float length)
    {
        AudioSource sound = Add<AudioSource>(name, parent);
        sound.length = length;
        // Only the object named soundA starts playing when enabled; every other name waits for
        // Play.
        sound.playOnAwake = name == "soundA";
        return sound;
    }

    static GameObject Video(string name, Transform parent, params (string path, float length)[] videos)
    {
        // Each player sits 1 up and 4 ahead of its scene's origin. Its Lengths table gives each
        // path's running time in seconds.
        VideoPlayerBehaviour player = Add<VideoPlayerBehaviour>(name, parent, 0, 1, 4);
        foreach (var (path, length) in videos)
        {
            player.Lengths[path] = length;
        }
        return player.gameObject;
    }

    /// <summary>
    /// Markers float 1.5 units up. Each scene places a box collider below its marker at the same x
    /// and z.
    /// </summary>
    static GameObject Marker(string name, Transform parent, float x, float z) => Add<hotpoint>(name, parent, x, 1.5f, z).gameObject;

    /// <summary>An image target with the given name, holding one scene whose script is T.</summary>
    static T Scene<T>(string target, string scene) where T : Component, new()
    {
        // The target object is a root named after the target plus "Target", for example
        // "doctorTarget". The scene is its only child.
        EasyImageTargetBehaviour t = new GameObject(target + "Target").AddComponent<EasyImageTargetBehaviour>();
        t.Name = target;
        // A repeated name replaces the earlier entry, so show and lose reach only the last target
        // with that name.
        targets[target] = t;
        return Add<T>(scene, t.transform);
    }

    static void BuildLevel1()
    {
        // Load has already destroyed the previous level's objects, so their targets are dropped
        // here.
        targets.Clear();
        level1 menu = new GameObject("menu").AddComponent<level1>();
        menu.BUttonTEX1 = Tex("instructions");
        menu.BUttonTEX2 = Tex("quit");
        menu.BUttonTEX3 = Tex("instructions panel");
        menu.BUttonTEX4 = Tex("background");
        menu.frameTex = new[] { Tex("start0"), Tex("start1"), Tex("start2"), Tex("start3") };
    }

    static void BuildHelloAR()
    {
        // Same clearing as for level1, so only this level's five targets can be shown or lost.
        targets.Clear();
        GameObject rig = new GameObject("EasyAR_Startup");
        rig.AddComponent<EasyARBehaviour>().Key = "";
        Add<CameraDeviceBehaviour>("CameraDevice", rig.transform);
        GameObject tracker = Add<ImageTrackerBehaviour>("ImageTracker", rig.transform).gameObject;
        // The camera sits 10 up and 10 back. LookAt then turns it down about 45 degrees toward the
        // origin.
        Camera camera = Add<Camera>("RenderCamera", rig.transform, 0, 10, -10);
        camera.gameObject.AddComponent<RenderCameraBehaviour>();
        camera.transform.LookAt(new Vector3(0, 0, 0));

        MainController main = new GameObject("MainController").AddComponent<MainController>();
        main.BUttonTEX1 = Tex("subtitles");
        main.BUttonTEX2 = Tex("sound");
        main.BUttonTEX3 = Tex("reset");
        // The same texture serves both fields.
        main.BUttonTEX4 = main.TEX_OUT = Tex("slide out");
        main.BUttonTEX5 = Tex("sidebar");
        main.BUttonTEX6 = Tex("back");
        main.SidebarInTexture = Tex("slide in");
        main.screen = new GameObject("screen");
        main.AnchorX = 0.92f;
        main.AnchorY = 0.5f;
        main.IT = tracker;
        main.listener = camera.gameObject.AddComponent<AudioListener>();

        doctor doc = Scene<doctor>("doctor", "doctor");
        Transform s = doc.transform;
        doc.plane = Make("plane", s);
        doc.doctorW = Figure("doctorW", s, 0, 0, true);
        // The scene moves the walking figure through its transform.
        doc._transPlayer = doc.doctorW.transform;
        doc._camPlayer = camera;
        doc.hotpoint = Marker("hotpoint", s, 3, 3);
        Box("flag", s, 3, 0.5f, 3);
        doc.soundA = Sound("soundA", s, 8);
        doc.soundB = Sound("soundB", s, 5);
        doc.zimu = new GUIStyle();

        JapaneseScene japanese = Scene<JapaneseScene>("japanese", "JapaneseScene");
        s = japanese.transform;
        japanese.plane = Make("plane", s);
        japanese.nongminA = Figure("nongminA", s, -1, 8);
        japanese.nongminB = Figure("nongminB", s, 1, 8);
        japanese.guizi = Figure("guizi", s, 0.17f, -1.941f, true);
        japanese._transPlayer = japanese.guizi.transform;
        japanese.hotpoint = Marker("hotpoint", s, -3, 2);
        Box("helm", s, -3, 0.5f, 2);
        japanese.soundA = Sound("soundA", s, 8);
        japanese.soundB = Sound("soundB", s, 5);
        japanese.zimu = new GUIStyle();

        InterrogationScene interrogation = Scene<InterrogationScene>("interrogation", "InterrogationScene");
        s = interrogation.transform;
        interrogation.plane = Make("plane", s);
        interrogation.InterrogatorModel = Figure("InterrogatorModel", s, -1, 0);
        interrogation.guizi = Figure("guizi", s, 1, 0);
        interrogation.hotpoint = Marker("hotpoint", s, 0, 2);
        Box("Object002", s, 0, 0.5f, 2);
        interrogation.soundA = Sound("soundA", s, 8);
        interrogation.soundB = Sound("soundB", s, 5);
        interrogation.SubtitleStyle = new GUIStyle();
        // A half-unit trigger box with the laotie script. Its iron sits at (-2, 1, -2) with a hand
        // at the iron's origin, and a separate 0.3-unit box named laotie sits at (4, 1, -2).
        Collider trigger = Box("arm", s, 2, 1, -2, 0.5f);
        trigger.isTrigger = true;
        laotie arm = trigger.gameObject.AddComponent<laotie>();
        arm.iron = Make("iron", s, -2, 1, -2).transform;
        arm.hand = Make("hand", arm.iron);
        Box("laotie", s, 4, 1, -2, 0.3f);

        LiberationScene liberation = Scene<LiberationScene>("liberation", "LiberationScene");
        s = liberation.transform;
        liberation.plane = Make("plane", s);
        // Two clips, 6 s and 4 s long. A path missing from this table has no length.
        liberation.VideoTarget = Video("VideoTarget", s, ("qingzhuOK.mp4", 6), ("qingzhuB.mp4", 4));
        liberation.hotpoint = Marker("hotpoint", s, 2, 2);
        Box("flag2", s, 2, 0.5f, 2);
        liberation.soundA = Sound("soundA", s, 8);
        liberation.soundB = Sound("soundB", s, 5);
        liberation.SubtitleStyle = new GUIStyle();

        rotate meeting = Scene<rotate>("meeting", "rotate");
        s = meeting.transform;
        meeting.plane = Make("plane", s);
        meeting.guizi = Figure("guizi", s, 0, 0);
        meeting._transPlayer = meeting.guizi.transform;
        meeting._camera = camera.transform;
        meeting.inside = Video("inside", s, ("inside1.mp4", 6), ("inside.mp4", 5), ("secret.mp4", 5));
        // The meeting target is also given the inside video, alongside the rotate script.
        s.parent.gameObject.GetComponent<EasyImageTargetBehaviour>().inside = meeting.inside;
        meeting.hotpointA = Marker("hotpointA", s, -2, 2);
        meeting.hotpointB = Marker("hotpointB", s, 2, 2);
        Box("secret", s, -2, 0.5f, 2);
        Box("meeting", s, 2, 0.5f, 2);
        meeting.soundA = Sound("soundA", s, 8);
        meeting.soundB = Sound("soundB", s, 5);
        meeting.SubtitleStyle = new GUIStyle();
    }
}
