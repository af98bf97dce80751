/*
 * Runs a timed interrogation scene. On enable it hides both character models and the hotpoint and
 * shows the plane; after 2.5 seconds a coroutine reveals the models, caches their Animation
 * components and hides the plane. Update does nothing while the plane is still active. Once the
 * plane is gone, the hotpoint stays hidden while soundA plays; after that, a click whose ray hits
 * Object002 swaps the subtitle, cross-fades both models to their ask clip and starts soundB if it
 * is idle. OnGUI draws the current subtitle whenever the MainController's zhimu flag is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InterrogationScene : MonoBehaviour
{
    public GameObject hotpoint;
    public GameObject InterrogatorModel;

    public GameObject plane;
    private MainController _main;
    public GameObject guizi;
    public AudioSource soundA;
    public AudioSource soundB;
    private Animation _xiebo;
    private Animation _guizi;
    public GUIStyle SubtitleStyle;
    /// <summary>
    /// Subtitle drawn by OnGUI; it is reset to this opening line on every frame in which soundA is
    /// playing.
    /// </summary>
    private string TXTA = "1940年8月，国民党策划“洛舍事件”，逮捕洛舍镇13名党员和1名革命青年。";
    // Start is called before the first frame update
    void Start()
    {
        
    }
    private void OnEnable()
    {
        guizi.SetActive(false);
        InterrogatorModel.SetActive(false);
        hotpoint.SetActive(false);
        plane.SetActive(true);
        // Fetched here so that OnGUI, which runs every frame, has a controller to read before the
        // coroutine finishes; the coroutine looks it up again after the wait.
        _main = (MainController)GameObject.FindObjectOfType(typeof(MainController));
        StartCoroutine(WaitAndSetUp(2.5f));
    }
    // Update is called once per frame
    void Update()
    {
        // The plane's active state serves as the setup-done flag. WaitAndSetUp hides the plane
        // only after _xiebo and _guizi are assigned, so the CrossFade calls below do not run
        // before those fields are set.
        if (plane.activeInHierarchy == false)
        {
            if (soundA.isPlaying)
            {
                hotpoint.SetActive(false);
                TXTA = "1940年8月，国民党策划“洛舍事件”，逮捕洛舍镇13名党员和1名革命青年。";
            }
            else
            {
                hotpoint.SetActive(true);
                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        if (hit.collider.gameObject.name == "Object002")
                        {
                            TXTA = "快说，你的同党在哪里？           不知道!!";
                            _xiebo.CrossFade("ask");
                            _guizi.CrossFade("ask");
                            if (!soundB.isPlaying)
                            {
                                soundB.Play();
                            }
                        }
                    }

                }
            }

        }
    }
    private void OnGUI()
    {
        if (_main.zhimu)
        {
            // The rect has zero width, with its left edge at the horizontal centre and its top 90%
            // of the way down; on a 1920x1080 screen that is x=960, y=972.
            GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, 0, 20), TXTA, SubtitleStyle);
        }
    }
    IEnumerator WaitAndSetUp(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        InterrogatorModel.SetActive(true);
        guizi.SetActive(true);
        _guizi = guizi.GetComponent<Animation>();
        _xiebo = InterrogatorModel.GetComponent<Animation>();
        _main = (MainController)GameObject.FindObjectOfType(typeof(MainController));
        plane.SetActive(false);
    }
}
