/*
 * Drives a two-phase scene. On enable it hides guizi and inside and shows the plane; after 2.5
 * seconds the coroutine shows guizi, records the player and camera positions, starts inside1.mp4
 * once on the video player attached to inside, and hides the plane. While soundA plays, touches
 * act on guizi: one finger spins it about the world vertical axis and two fingers pinch-scale it.
 * When soundA ends, guizi is swapped for inside, and clicks on the meeting or secret objects hide
 * the matching hotpoint and play that clip. Both hotpoints reappear when player.Play() returns
 * false, and OnGUI shows the subtitle when zhimu is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class rotate : MonoBehaviour
{
    public GameObject hotpointA;
    public GameObject hotpointB;
    public GameObject inside;
    public GameObject plane;
    public GameObject guizi;
    public AudioSource soundA;
    public AudioSource soundB;
    private string TXTA = "1939年6月，浙西特委机关办公地址迁至莫干山庾村。";

    public Transform _camera;
    public Transform _transPlayer;
    private MainController _main;
    private Animation _nongminA;
    private Animation _nongminB;
    private Animation _aniPlayer;
    private Vector3 _vec3Target;
    private Vector3 _start;
    private int _playerStatus;
    private Vector3 _vec3Step;
    private CharacterController _playerControl;
    private EasyAR.VideoPlayerBehaviour player;
    public GUIStyle SubtitleStyle;
    /// <summary>
    /// Previous-frame touches used by the pinch. Both are seeded on the frame the second finger
    /// begins, so the distance comparison only uses values from an ongoing two-finger gesture.
    /// </summary>
    private Touch oldTouch1;
    private Touch oldTouch2;

    private void OnEnable()
    {
        _main =(MainController)GameObject.FindObjectOfType(typeof(MainController));
        guizi.SetActive(false);
        inside.SetActive(false);
        plane.SetActive(true);
        StartCoroutine(WaitAndSetUp(2.5f));
    }
    void Update()
    {
        // While the plane is active, WaitAndSetUp has not finished, so player may still be
        // unassigned.
        if (plane.activeInHierarchy == false)
        {
            if (soundA.isPlaying)
            {
                TXTA = "1939年6月，浙西特委机关办公地址迁至莫干山庾村。";
                // inside is forced hidden throughout the soundA phase; the else branch reactivates
                // it on the first frame after the sound ends.
                inside.SetActive(false);
                if (Input.touchCount <= 0)
                    return;
                if (Input.touchCount == 1)
                {
                    // Turns guizi by deltaPosition.x degrees about world Y; because the axis is
                    // Vector3.down, a 10-pixel drag to the right rotates it by -10 degrees.
                    guizi.transform.Rotate(Vector3.down * Input.GetTouch(0).deltaPosition.x, Space.World);
                    return;
                }
                Touch newTouch1 = Input.GetTouch(0);
                Touch newTouch2 = Input.GetTouch(1);
                // On the frame a second finger lands, the code only records both touches and skips
                // scaling, so the first distance change is not measured against stale positions.
                if (newTouch2.phase == TouchPhase.Began)
                {
                    oldTouch2 = newTouch2;
                    oldTouch1 = newTouch1;
                    return;
                }
                float oldDistance = Vector2.Distance(oldTouch1.position, oldTouch2.position);
                float newDistance = Vector2.Distance(newTouch1.position, newTouch2.position);
                float deltaDistance = newDistance - oldDistance;
                // Each 100 pixels of change in finger spread adds 1 to every scale axis. Spreading
                // from 200 to 250 pixels adds 0.5, and pinching inward subtracts by the same rule;
                // nothing here limits the result.
                float scale = deltaDistance / 100;

                Vector3 v3 = guizi.transform.localScale;
                guizi.transform.localScale = new Vector3(v3.x + scale, v3.y + scale, v3.z + scale);
                oldTouch1 = newTouch1;
                oldTouch2 = newTouch2;
            }
            else
            {
                // Runs once after soundA ends: it activates inside, hides guizi and refetches the
                // video player from inside.
                if (inside.activeInHierarchy == false)
                {
                    inside.SetActive(true);
                    guizi.SetActive(false);
                    player = inside.GetComponent<EasyAR.VideoPlayerBehaviour>();
                    Debug.Log("Aloop=" + player.EnableLoop);
                }

                if (Input.GetMouseButtonDown(0))
                {
                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                    RaycastHit hit;
                    if (Physics.Raycast(ray, out hit))
                    {
                        // Both hotspot branches follow the same sequence on the shared player:
                        // stop it, point it at a new asset, open it, turn looping off and play.
                        if (hit.collider.gameObject.name == "meeting")
                        {
                            hotpointB.SetActive(false);
                            TXTA = string.Empty;
                            Debug.Log("meeting");
                            player.Stop();
                            player.Path = "inside.mp4";
                            player.Storage = EasyAR.StorageType.Assets;
                            Debug.Log("loop=" + player.EnableLoop);
                            player.Open();
                            player.EnableLoop = false;
                            player.Play();
                        }
                        if (hit.collider.gameObject.name == "secret")
                        {
                            TXTA = string.Empty;
                            hotpointA.SetActive(false);
                            Debug.Log("secret");
                            player.Stop();
                            player.Path = "secret.mp4";
                            player.Storage = EasyAR.StorageType.Assets;
                            Debug.Log("loop=" + player.EnableLoop);
                            player.Open();
                            player.EnableLoop = false;
                            player.Play();
                        }
                    }

                }
                // Play is called on every frame in this phase and its return value is checked;
                // when it returns false, both hotpoints are shown again.
                if (player.Play() == false)
                {
                    hotpointA.SetActive(true);
                    hotpointB.SetActive(true);
                }
            }
            
        }
    }
    /// <summary>
    /// Moves _transPlayer toward _camera by speed times the frame time, but only while they are at
    /// least 3.1 units apart. Vector3.Distance is never negative, so the Abs does not change the
    /// test.
    /// </summary>
    private void PlayerMove(float speed)
    {
        if (Mathf.Abs(Vector3.Distance(_transPlayer.position, _camera.position)) >= 3.1f)
        {
            _vec3Step = Vector3.ClampMagnitude(_vec3Target - _transPlayer.position, speed);
            _transPlayer.position = Vector3.MoveTowards(_transPlayer.position, _camera.position, Time.deltaTime * speed);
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
        guizi.SetActive(true);
        _main = (MainController)GameObject.FindObjectOfType(typeof(MainController));
        // Both positions are captured once, at the end of the wait; _vec3Target holds the camera
        // position from that moment.
        _start = _transPlayer.position;
        _vec3Target = _camera.position;
        player = inside.GetComponent<EasyAR.VideoPlayerBehaviour>();
        player.Stop();
        player.Path = "inside1.mp4";
        player.Storage = EasyAR.StorageType.Assets;
        Debug.Log("loop=" + player.EnableLoop);
        player.Open();
        // The intro clip is opened from the app's assets, and looping is turned off after Open,
        // the same order the hotspot branches use.
        player.EnableLoop = false;
        player.Play();
        plane.SetActive(false);
    }
}
