/*
 * One test a job of the app, through the example's levels and commands as a user drives them,
 * with the rules and branches that each job rests on grouped into its test. The engine's state
 * is static, so the tests run one at a time.
 */
using EasyAR;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test drives the app through text commands passed to Program.Run and then checks what the
/// last frame drew in GUI.drawn, the console log, or the live components.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Captures everything the app writes to the console, so tests can search the SDK's messages
    /// and errors.
    /// </summary>
    readonly StringWriter log = new StringWriter();

    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets a fresh log and calls
    /// Program.Start again. The first short wait runs a frame, so GUI.drawn already holds the start
    /// menu when the test body begins.
    /// </summary>
    public JobTests()
    {
        Console.SetOut(log);
        Program.Start();
        Run("wait 0.02");
    }

    static void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            Program.Run(line);
        }
    }

    /// <summary>Clicks the middle of the last frame's button whose texture name starts so.</summary>
    static void Press(string texture)
    {
        // GUI rects are measured from the top of the screen, but clicks are measured from the
        // bottom, so y is flipped. For example, a button at y 100 with height 50 on a 1080-pixel
        // screen is clicked at 1080 - 100 - 25 = 955. Last throws if no button with that prefix
        // was drawn, which fails the test.
        Rect r = GUI.drawn.Last(d => d.kind == "button" && d.name.StartsWith(texture)).rect;
        Run($"click {r.x + r.width / 2} {Screen.height - r.y - r.height / 2}");
    }

    static void Tap(Vector3 point)
    {
        // WorldToScreenPoint already returns pixels from the bottom left, which is the same frame
        // that click uses, so no flip is needed here.
        Vector3 p = Camera.main.WorldToScreenPoint(point);
        Run($"click {p.x} {p.y}");
    }

    /// <summary>
    /// GameObject.Find only returns active objects, so tapping a hidden object ends in a null
    /// dereference and fails the test.
    /// </summary>
    static void Tap(string name) => Tap(GameObject.Find(name).transform.position);

    /// <summary>
    /// Only matches components on active objects, so an Assert.Null on it means the type is absent
    /// or inactive.
    /// </summary>
    static T Find<T>() where T : Component => (T)UnityEngine.Object.FindObjectOfType(typeof(T));

    /// <summary>
    /// The subtitles test expects this to be null when the last frame drew no label.
    /// </summary>
    static string Subtitle => GUI.drawn.LastOrDefault(d => d.kind == "label").name;

    static string Clip(GameObject o) => o.GetComponent<Animation>().clip;

    static void EnterAR()
    {
        // After the press, the wait runs a frame so the AR scene's start-up has happened before
        // the test checks anything.
        Press("start");
        Run("wait 0.02");
    }

    [Fact]
    public void StartMenuAnimatesTheStartButtonThatOpensTheARScene()
    {
        Assert.Contains(GUI.drawn, d => d.kind == "texture" && d.name == "background");
        Assert.Contains(GUI.drawn, d => d.name == "start0");
        // The start button's texture changes from start0 to start1 within 0.3 s; that change is
        // the animation.
        Run("wait 0.3");
        Assert.Contains(GUI.drawn, d => d.name == "start1");
        Press("start");
        Assert.NotNull(Find<MainController>());
        // level1 is no longer found after the press, so the menu has gone inactive or been
        // removed.
        Assert.Null(Find<level1>());
    }

    [Fact]
    public void InstructionsButtonOpensThePanelAndItsButtonClosesIt()
    {
        Press("instructions");
        Run("wait 0.02");
        Assert.Contains(GUI.drawn, d => d.name == "instructions panel");
        Press("quit");
        Run("wait 0.02");
        Assert.DoesNotContain(GUI.drawn, d => d.name == "instructions panel");
        // Quit on the instructions panel closes only the panel and leaves the app running.
        Assert.False(Application.quit);
    }

    [Fact]
    public void QuitButtonClosesTheApp()
    {
        Press("quit");
        Assert.True(Application.quit);
    }

    [Fact]
    public void ARStartUpIsRefusedItsLicenceLoadsTheTargetsAndPassesPauseResumeAndQuitToTheSDK()
    {
        EnterAR();
        Assert.Contains("ERROR: fail to build AR", log.ToString());
        // Splitting on a phrase that occurs n times gives n + 1 pieces, so this checks for exactly
        // five target loads. That matches the five targets shown in the last test.
        Assert.Equal(5, log.ToString().Split("Load target (False)").Length - 1);
        Run("pause", "resume", "quit");
        Assert.EndsWith("paused\nAR: camera and tracking resumed\nAR: camera and tracking stopped\n", log.ToString());
    }

    [Fact]
    public void FoundTargetShowsItsSceneWhichStaysWhenLostUntilAnotherIsFound()
    {
        EnterAR();
        Run("show doctor");
        doctor doc = Find<doctor>();
        Assert.True(doc.soundA.isPlaying);
        // The short wait after losing the target gives the scene a frame in which it could have
        // hidden itself.
        Run("lose doctor", "wait 0.1");
        Assert.True(doc.gameObject.activeInHierarchy);
        Run("show japanese");
        Assert.False(doc.gameObject.activeInHierarchy);
        Assert.NotNull(Find<JapaneseScene>());
        // Only finding doctor again brings its scene back; losing japanese alone is not enough.
        Run("lose japanese", "show doctor");
        Assert.True(doc.gameObject.activeInHierarchy);
        Assert.Null(Find<JapaneseScene>());
    }

    [Fact]
    public void SidebarTogglesSubtitlesAndSoundRestartsTheSceneAndSlidesOutAndIn()
    {
        EnterAR();
        // The plane is active at 1.9 s but gone by 2.1 s, so reset showing it again proves the
        // scene restarted.
        Run("show doctor", "wait 2.1");
        doctor doc = Find<doctor>();
        Press("subtitles");
        Assert.Null(Subtitle);
        Press("subtitles");
        Assert.NotNull(Subtitle);
        Press("sound");
        // The sound button switches the listener volume between 0 and 1.
        Assert.Equal(0, AudioListener.volume);
        Press("sound");
        Assert.Equal(1, AudioListener.volume);
        Assert.False(doc.plane.activeInHierarchy);
        Press("reset");
        Run("wait 0.02");
        Assert.True(doc.plane.activeInHierarchy);
        Press("slide out");
        Run("wait 0.02");
        Assert.Contains(GUI.drawn, d => d.name == "slide in");
        // The one-pixel ranges allow for rounding in the sidebar's slide position.
        Assert.InRange(GUI.drawn.Last(d => d.name == "sidebar").rect.x, 1845, 1846);
        Press("slide in");
        Run("wait 0.02");
        Assert.Contains(GUI.drawn, d => d.name == "slide out");
        Assert.InRange(GUI.drawn.Last(d => d.name == "sidebar").rect.x, 1651, 1652);
    }

    [Fact]
    public void BackClosesTheOpenSceneAndStartsTrackingThenReturnsToTheMenu()
    {
        EnterAR();
        Run("show doctor");
        doctor doc = Find<doctor>();
        Press("back");
        Run("wait 0.02");
        Assert.False(doc.gameObject.activeInHierarchy);
        Assert.True(Find<ImageTrackerBehaviour>().Tracking);
        Assert.Null(GameObject.Find("screen"));
        Press("back");
        Assert.NotNull(Find<level1>());
    }

    [Fact]
    public void DoctorWalksToTheTappedGroundAndTheFlagWalksItBackToTakeTheOath()
    {
        EnterAR();
        // By 1.9 s the plane is still shown; by 2.1 s the doctor is standing and ready for a tap.
        Run("show doctor", "wait 1.9");
        doctor doc = Find<doctor>();
        Assert.True(doc.plane.activeInHierarchy);
        Run("wait 0.2");
        Assert.Equal("stand", Clip(doc.doctorW));
        Tap(new Vector3(1, 0, -1));
        Assert.Equal("walk", Clip(doc.doctorW));
        Run("wait 1");
        // One second of walking brings the doctor to within 0.1 of the tapped ground point.
        Assert.InRange(Vector3.Distance(doc.doctorW.transform.position, new Vector3(1, 0, -1)), 0, 0.1f);
        Assert.Equal("stand", Clip(doc.doctorW));
        Assert.False(doc.hotpoint.activeInHierarchy);
        // The flag hotpoint appears only after the extra five seconds.
        Run("wait 5");
        Assert.True(doc.hotpoint.activeInHierarchy);
        Tap("flag");
        Assert.Equal("walk", Clip(doc.doctorW));
        Run("wait 1");
        // A magnitude near 0 means the doctor has walked back to the world origin.
        Assert.InRange(doc.doctorW.transform.position.magnitude, 0, 0.1f);
        Assert.Equal("fashi", Clip(doc.doctorW));
        Assert.True(doc.soundB.isPlaying);
        Assert.StartsWith("牺牲个人", Subtitle);
        // A second flag tap during the oath leaves the fashi clip unchanged.
        Tap("flag");
        Assert.Equal("fashi", Clip(doc.doctorW));
    }

    [Fact]
    public void FarmersFireOnTheHelmTapAndGuiziWalksUpUntilItFalls()
    {
        EnterAR();
        Run("show japanese", "wait 2.6");
        JapaneseScene scene = Find<JapaneseScene>();
        Assert.True(scene.nongminA.activeInHierarchy && scene.nongminB.activeInHierarchy);
        Assert.False(scene.guizi.activeInHierarchy);
        Run("wait 5.5");
        Assert.True(scene.hotpoint.activeInHierarchy);
        Tap("helm");
        Assert.Equal("walk", Clip(scene.guizi));
        Assert.Equal("fire", Clip(scene.nongminA));
        Assert.Equal("fire", Clip(scene.nongminB));
        Assert.True(scene.soundB.isPlaying);
        Assert.Equal("鬼子来啦！", Subtitle);
        Run("wait 2");
        Assert.Equal("dead", Clip(scene.guizi));
        // Guizi falls 6.0 to 6.1 units from nongminB.
        Assert.InRange(Vector3.Distance(scene.guizi.transform.position, scene.nongminB.transform.position), 6.0f, 6.1f);
    }

    [Fact]
    public void InterrogationAsksOnTheObject002TapAndATapOnNothingChangesNothing()
    {
        EnterAR();
        Run("show interrogation", "wait 2.6");
        InterrogationScene scene = Find<InterrogationScene>();
        Assert.True(scene.InterrogatorModel.activeInHierarchy && scene.guizi.activeInHierarchy);
        Run("wait 5.5");
        Assert.True(scene.hotpoint.activeInHierarchy);
        // This click is taken to hit nothing. The null clip shows that no animation has been
        // played on guizi yet.
        Run("click 100 100");
        Assert.Null(Clip(scene.guizi));
        Assert.False(scene.soundB.isPlaying);
        Tap("Object002");
        Assert.Equal("ask", Clip(scene.guizi));
        Assert.Equal("ask", Clip(scene.InterrogatorModel));
        Assert.True(scene.soundB.isPlaying);
        Assert.StartsWith("快说", Subtitle);
    }

    [Fact]
    public void LiberationPlaysItsVideoOnceThenTheFlagLoopsTheCelebration()
    {
        EnterAR();
        Run("show liberation", "wait 2.6");
        LiberationScene scene = Find<LiberationScene>();
        VideoPlayerBehaviour video = scene.VideoTarget.GetComponent<VideoPlayerBehaviour>();
        Assert.Equal("qingzhuOK.mp4", video.Opened);
        Assert.True(video.Playing);
        Run("wait 6");
        Assert.True(video.Finished);
        Assert.True(scene.hotpoint.activeInHierarchy);
        Tap("flag2");
        Assert.Equal("", Subtitle);
        Assert.True(scene.soundB.isPlaying);
        Run("wait 5");
        Assert.Equal("qingzhuB.mp4", video.Opened);
        Assert.True(video.Playing);
    }

    [Fact]
    public void MeetingSceneTurnsAndScalesGuiziThenPlaysTheTappedVideos()
    {
        EnterAR();
        Run("show meeting", "wait 2.6");
        rotate scene = Find<rotate>();
        Transform guizi = scene.guizi.transform;
        Run("drag 30 0");
        // A forward vector with x = -0.5 matches a 30-degree turn (sin 30° = 0.5) after a 30-pixel
        // drag.
        Assert.Equal(-0.5f, (guizi.rotation * new Vector3(0, 0, 1)).x, 3);
        Run("pinch 100 300");
        // A scale of 3 equals the pinch ratio 300 / 100.
        Assert.Equal(3, guizi.localScale.x, 3);
        VideoPlayerBehaviour video = scene.inside.GetComponent<VideoPlayerBehaviour>();
        Assert.Equal("inside1.mp4", video.Opened);
        Run("wait 5.5");
        Assert.True(scene.inside.activeInHierarchy);
        Assert.False(scene.guizi.activeInHierarchy);
        Tap("meeting");
        Assert.False(scene.hotpointB.activeInHierarchy);
        Assert.Equal("inside.mp4", video.Opened);
        // The wait outlasts the inside video, so it finishes and hotpointB appears.
        Run("wait 5.1");
        Assert.True(video.Finished);
        Assert.True(scene.hotpointB.activeInHierarchy);
        Tap("secret");
        Assert.False(scene.hotpointA.activeInHierarchy);
        Assert.Equal("secret.mp4", video.Opened);
    }

    [Fact]
    public void ShownHotpointPulsesBetweenItsTwoSizesSwappingEveryTwoSeconds()
    {
        EnterAR();
        // After waiting 8.1 s, the test samples 300 frames of 0.02 s each, which is 6 s of
        // pulsing.
        Run("show doctor", "wait 8.1");
        Transform marker = Find<doctor>().hotpoint.transform;
        List<float> sizes = new List<float>();
        for (int i = 0; i < 300; i++)
        {
            Run("wait 0.02");
            sizes.Add(marker.localScale.x);
        }
        // Both scales are negative and large is the more negative one, so the range runs from
        // large to small.
        float small = -0.009421269f, large = -0.01082437f;
        Assert.All(sizes, x => Assert.InRange(x, large - 1e-6f, small + 1e-6f));
        // Collects the frames whose scale lies within 2e-5 of either size.
        List<int> ends = Enumerable.Range(0, sizes.Count).Where(i => Math.Min(Math.Abs(sizes[i] - small), Math.Abs(sizes[i] - large)) < 2e-5f).ToList();
        // Keeps only the first frame of each run of such frames; a gap of more than 10 frames
        // starts a new run. A swap every 2 s is 100 frames, so 6 s gives 2 to 4 arrivals spaced 95
        // to 105 apart.
        List<int> arrivals = ends.Where((i, k) => k == 0 || i - ends[k - 1] > 10).ToList();
        Assert.InRange(arrivals.Count, 2, 4);
        Assert.All(arrivals.Zip(arrivals.Skip(1)), p => Assert.InRange(p.Second - p.First, 95, 105));
        // The first two arrivals are at opposite sizes, which shows the marker alternates between
        // them.
        Assert.NotEqual(sizes[arrivals[0]] > (small + large) / 2, sizes[arrivals[1]] > (small + large) / 2);
    }

    [Fact]
    public void LaotieHoldsTheHandUnderIronUntilLaotieEntersThenTheHandFollowsIt()
    {
        EnterAR();
        Run("show interrogation", "wait 0.1");
        Transform hand = GameObject.Find("hand").transform, iron = GameObject.Find("iron").transform, arm = GameObject.Find("arm").transform;
        // At the start the hand is a child of iron, at a fixed local x.
        Assert.Same(iron, hand.parent);
        Assert.Equal(-0.51272f, hand.localPosition.x, 4);
        Run("move laotie 2 1 -2", "wait 0.02");
        Assert.Same(arm, hand.parent);
        float y = hand.position.y;
        Run("move arm 2 3 -2");
        // The hand's world y follows the arm's move by exactly 2, which shows it now rides as the
        // arm's child.
        Assert.Equal(y + 2, hand.position.y, 3);
        Press("reset");
        Run("wait 0.02");
        Assert.Same(iron, hand.parent);
        // Reset puts the hand back under iron at its starting local position.
        Assert.Equal(-0.51272f, hand.localPosition.x, 4);
    }

    [Fact]
    public void EachSceneDrawsItsSubtitleAtTheBottomCentre()
    {
        EnterAR();
        foreach (string target in new[] { "doctor", "japanese", "interrogation", "liberation", "meeting" })
        {
            Run("show " + target, "wait 0.1");
            // Single throws unless exactly one label was drawn, so this also checks that losing
            // the previous target removed its subtitle.
            var label = GUI.drawn.Single(d => d.kind == "label");
            Assert.StartsWith("19", label.name);
            // Both coordinates are checked to two decimal places, so every scene must use the same
            // bottom-centre position.
            Assert.Equal(960, label.rect.x, 2);
            Assert.Equal(972, label.rect.y, 2);
            Run("lose " + target);
        }
    }
}
