/*
 * Runs another AR scene. 2.5 s after each enable, the plane gives way to nongminA, nongminB and
 * guizi while soundA narrates under the opening subtitle. Once soundA stops, the hotpoint appears.
 * Tapping the object named helm puts guizi back at _start and plays fire on both nongmin figures.
 * It also starts soundB, changes the subtitle and walks guizi toward nongminB. FixedUpdate moves
 * guizi 0.05 units per physics step until it is within 6.1 units, then switches it to dead.
 */
using UnityEngine;
using System.Collections;

public class JapaneseScene : MonoBehaviour {
	public GameObject hotpoint;
	public GameObject nongminA;
	public GameObject nongminB;
	public GameObject plane;
	public GameObject guizi;
	public AudioSource soundA;
	public AudioSource soundB;
	public Transform _transPlayer;
	string TXTA="1939年—1941年，中共武德县工委组织洛舍、庾村等地青年组建土枪队，积极开展抗日救亡活动。";
	Animation _nongminA;
	Animation _nongminB;
	Animation _aniPlayer;
	Vector3 _vec3Target;
	Vector3 _start;
	int _playerStatus;
	Vector3 _vec3Step;
	const int PLAYER_IDLE=0;
	const int PLAYER_WALK=1;
	const int PLAYER_DEAD=2;
	MainController _main;
	CharacterController _playerControl;
	public GUIStyle zimu;

	void Start () {
	
	}

	void OnEnable(){
		hotpoint.SetActive (false);
		nongminA.SetActive (false);
		nongminB.SetActive (false);
		guizi.SetActive (false);
		plane.SetActive (true);
		_main = FindObjectOfType(typeof(MainController)) as MainController;
		StartCoroutine(WaitAndSetUp(2.5f));
	}


	void Update () {
		if (plane.activeInHierarchy == false) {
			if (soundA.isPlaying) {
				hotpoint.SetActive (false);
				TXTA="1939年—1941年，中共武德县工委组织洛舍、庾村等地青年组建土枪队，积极开展抗日救亡活动。";
				// guizi stays hidden for as long as soundA plays, even though WaitAndSetUp
				// activated it.
				guizi.SetActive(false);

			} else {
				hotpoint.SetActive (true);
				if (Input.GetMouseButtonDown (0)){
					Ray ray=Camera.main.ScreenPointToRay(Input.mousePosition);
					RaycastHit hit;
					if (Physics.Raycast(ray,out hit)){
						if (hit.collider.gameObject.name=="helm"){
							guizi.SetActive(true);
							_aniPlayer = guizi.GetComponent<Animation>();
							// _start is applied as a local position, while the look point is
							// nongminB's world position taken at setup.
							_transPlayer.localPosition=_start;
							_transPlayer.LookAt (new Vector3 (_vec3Target.x, _transPlayer.position.y, _vec3Target.z));
							SetPlayerStatus(PLAYER_WALK);
							TXTA="鬼子来啦！";
							_nongminA.CrossFade("fire");
							_nongminB.CrossFade("fire");
							// Starting soundB only when it is idle keeps repeat taps from
							// restarting it.
							if(!soundB.isPlaying){
							soundB.Play();}
							hotpoint.SetActive(false);
						}
					}
				}
			}
		}
	}
	void OnGUI(){
		if (_main.zhimu) {
			GUI.Label(new Rect(Screen.width*0.5f,Screen.height*0.9f,0,20),TXTA,zimu);
		}
	}
	
	void FixedUpdate(){
		switch (_playerStatus) {
		case PLAYER_IDLE:
			break;
		case PLAYER_WALK:
			PlayerMove (0.05f);
			break;
		case PLAYER_DEAD:
			break;
		default:
			break;
		}
	}
	
	void SetPlayerStatus(int status){
		switch(status){
		case PLAYER_IDLE:
			
			// Play switches at once, unlike the CrossFade used for dead.
			_aniPlayer.Play("stand");
			break;
		case PLAYER_WALK:
			_aniPlayer.Play("walk");
			_aniPlayer["walk"].speed=2f;
			break;
		case PLAYER_DEAD:
			_aniPlayer.CrossFade("dead");
			break;
		default:
			break;
		}
		_playerStatus=status;
	}
	
	void PlayerMove(float speed){
		// For example, from 8 units away at 0.05 per step, the gap is 6.1 after 38 steps and still
		// moves; after 39 steps it is 6.05, so dead starts. In the PLAYER_DEAD state, FixedUpdate
		// no longer calls this method, so the crossfade starts only once.
		if (Mathf.Abs (Vector3.Distance (_transPlayer.position, _vec3Target)) >= 6.1f) {
			_vec3Step = Vector3.ClampMagnitude (_vec3Target - _transPlayer.position, speed);
			_playerControl.Move (_vec3Step);
		}else{
			SetPlayerStatus (PLAYER_DEAD);
		}
	}
	IEnumerator WaitAndSetUp(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		nongminA.SetActive (true);
		nongminB.SetActive (true);
		guizi.SetActive (true);
		// guizi's own CharacterController and Animation are cached here; the helm tap fetches the
		// Animation again.
		_playerControl = guizi.GetComponent<CharacterController>();
		_aniPlayer = guizi .GetComponent<Animation>();
		_start=new Vector3(0.17f,0,-1.941f);
		_nongminA=nongminA.GetComponent<Animation>();
		_nongminB=nongminB.GetComponent<Animation>();
		// The walk target is captured once, as nongminB's world position at this moment.
		_vec3Target = nongminB.transform.position;
		plane.SetActive (false);
	}
}
