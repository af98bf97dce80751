/*
 * Plays a timed video scene. On enable it hides the video target and the hotpoint and shows the
 * plane; a 2.5-second coroutine then activates the target, loads qingzhuOK.mp4 from assets to play
 * once without looping, and hides the plane. After that, the hotpoint stays hidden and the opening
 * subtitle shows while soundA plays. Once soundA stops, the hotpoint appears, and a click that
 * hits flag2 clears the subtitle, starts soundB if it is idle and switches the same player to
 * qingzhuB.mp4 on loop. OnGUI draws the subtitle when zhimu is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LiberationScene : MonoBehaviour
{
    public GameObject hotpoint;
    public GameObject VideoTarget;
    public AudioSource soundA;
    public AudioSource soundB;
    public GameObject plane;
    public GUIStyle SubtitleStyle;
    private string TXTA = "1949年5月2日和3日，武康县和德清县分别召开解放大会，庆祝解放。";
    private MainController _main;
    private EasyAR.VideoPlayerBehaviour player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void OnEnable()
    {
        VideoTarget.SetActive(false);
        hotpoint.SetActive(false);
        plane.SetActive(true);
        _main = (MainController)GameObject.FindObjectOfType(typeof(MainController));
        StartCoroutine(WaitAndSetUp(2.5f));
    }

    // Update is called once per frame
    void Update()
    {
        // Acts as the setup-done flag: WaitAndSetUp assigns player before hiding the plane, so
        // player is set by the time clicks are handled below.
        if (plane.activeInHierarchy == false)
        {
            if (soundA.isPlaying)
            {
                TXTA = "1949年5月2日和3日，武康县和德清县分别召开解放大会，庆祝解放。";
                hotpoint.SetActive(false);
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
                        if (hit.collider.gameObject.name == "flag2")
                        {
                            // An empty string leaves nothing visible in the label; the opening
                            // line returns only on a frame in which soundA is playing again.
                            TXTA = string.Empty;
                            if (!soundB.isPlaying)
                            {
                                soundB.Play();
                            }
                            // Stopping, changing Path and reopening replaces whichever clip is
                            // loaded; every further click on flag2 repeats this sequence and
                            // restarts qingzhuB.mp4.
                            player.Stop();
                            player.Path = "qingzhuB.mp4";
                            player.Storage = EasyAR.StorageType.Assets;
                            player.EnableLoop = true;
                            player.Open();
                            player.Play();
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
            GUI.Label(new Rect(Screen.width * 0.5f, Screen.height * 0.9f, 0, 20), TXTA, SubtitleStyle);
        }
    }
    IEnumerator WaitAndSetUp(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        VideoTarget.SetActive(true);
        player = VideoTarget.GetComponent<EasyAR.VideoPlayerBehaviour>();
        player.Stop();
        player.Path = "qingzhuOK.mp4";
        player.Storage = EasyAR.StorageType.Assets;
        player.Open();
        player.EnableLoop = false;
        player.Play();
        plane.SetActive(false);
    }
}
