/*
 * Runs one AR scene. Two seconds after each enable, the placeholder plane gives way to the doctorW
 * character. While soundA narrates, taps on the ground plane turn the character and walk it toward
 * the tapped point. Once soundA stops, the hotpoint appears; tapping the object named flag sends
 * the character back to its start, and on arrival it faces the hotpoint and plays fashi with
 * soundB and a new subtitle. SetPlayerStatus sets the animation and state, FixedUpdate moves
 * according to that state, and OnGUI draws TXTA while MainController.zhimu is set.
 */
using UnityEngine;
using System.Collections;

public class doctor : MonoBehaviour {

	public GameObject hotpoint;
	public GameObject plane;
	public GameObject doctorW;
	public AudioSource soundA;
	public AudioSource soundB;
	MainController _main;
	public GUIStyle zimu;
	public Camera _camPlayer;
	public Transform _transPlayer;
	/// <summary>
	/// Set when a walk back to _start completes; later flag taps skip the walk and go straight to
	/// fashi. It is cleared whenever WaitAndSetUp finishes.
	/// </summary>
	bool _isRESET;
	Ray _rayMouseMove;
	float _fDistMouseMove;
	/// <summary>
	/// Plane through the character's position at setup, with its normal along the character's up
	/// axis; taps are projected onto it to get walk targets.
	/// </summary>
	Plane _planePlayer;
	Vector3 _vec3Target;
	Vector3 _start;
	float _fTime;
	CharacterController _playerControl;
	Animation _aniPlayer;
	int _playerStatus;
	Vector3 _vec3Step;
	const int PLAYER_IDLE=0;
	const int PLAYER_WALK=1;
	const int PLAYER_FASHI=2;
	const int PLAYER_RESET=3;
	string TXTA="1927年5月，王仲劬在自己诊所内宣誓入党，成为德清历史上第一名中共党员.";

	void OnEnable(){
		doctorW.SetActive (false);
		hotpoint.SetActive (false);
		plane.SetActive (true);
		_main = FindObjectOfType(typeof(MainController)) as MainController;
		StartCoroutine(WaitAndSetUp(2f));
	}

	void Update(){
		// Nothing is interactive until WaitAndSetUp hides the plane, which is also when _aniPlayer
		// and _planePlayer are assigned.
		if (plane.activeInHierarchy == false) {
						if (soundA.isPlaying) {
								hotpoint.SetActive (false);
								// Restores the opening subtitle, because fashi and reset overwrite
								// TXTA.
								TXTA = "1927年5月，王仲劬在自己诊所内宣誓入党，成为德清历史上第一名中共党员.";
								if (Input.GetMouseButtonDown (0)) {
										_rayMouseMove = _camPlayer.ScreenPointToRay (Input.mousePosition);
										if (!_planePlayer.Raycast (_rayMouseMove, out _fDistMouseMove)) {
												return;
										}
										_vec3Target = _rayMouseMove.GetPoint (_fDistMouseMove);
										// Keeps the character's own height in the look point, so
										// it turns only about the vertical axis.
										_transPlayer.LookAt (new Vector3 (_vec3Target.x, _transPlayer.position.y, _vec3Target.z));
				
										if (Time.realtimeSinceStartup - _fTime <= 0.2f) {
												SetPlayerStatus (PLAYER_WALK);
										} else {
												SetPlayerStatus (PLAYER_WALK);
										}


										_fTime = Time.realtimeSinceStartup;
								}
						} else {
								hotpoint.SetActive (true);
								if (Input.GetMouseButtonDown (0)) {
										Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
										RaycastHit hit;
										if (Physics.Raycast (ray, out hit)) {
												if (hit.collider.gameObject.name == "flag") {
														_vec3Target = _start;
														_transPlayer.LookAt (new Vector3 (_vec3Target.x, _transPlayer.position.y, _vec3Target.z));
														// The first flag tap walks back to _start; once that
														// walk has completed, taps play fashi in place.
														if (_isRESET) {
																SetPlayerStatus (PLAYER_FASHI);
														} else {
																SetPlayerStatus (PLAYER_RESET);
														}
												}
										}
								}
						}
				}
	}
	void OnGUI(){
		if (_main.zhimu) {
			// The label is anchored at half the screen width and 90% of its height; with zero
			// width, the zimu style decides how the text is laid out.
			GUI.Label(new Rect(Screen.width*0.5f,Screen.height*0.9f,0,20),TXTA,zimu);
		}
	}
	

	/// <summary>
	/// Speeds are per physics step: 0.07 units when walking and 0.1 when returning, while idle and
	/// fashi stay still.
	/// </summary>
	void FixedUpdate(){
		switch (_playerStatus) {
				case PLAYER_IDLE:
						break;
				case PLAYER_WALK:
						PlayerMove (0.07f);
						break;
				case PLAYER_FASHI:
						break;
				case PLAYER_RESET:
						PlayerMove (0.1f);
						break;
				default:
						break;
				}
	}
	
	void SetPlayerStatus(int status){
		switch(status){
		case PLAYER_IDLE:
			_aniPlayer.CrossFade("stand");
			break;
		case PLAYER_WALK:
			_aniPlayer.CrossFade("walk");
			_aniPlayer["walk"].speed=0.5f;
			break;
	case PLAYER_FASHI:
		TXTA="牺牲个人，严守秘密，阶级斗争，努力革命，服从党旗，永不叛党";
		_aniPlayer.CrossFade("fashi");
		_aniPlayer["fashi"].speed=0.7f;
		// soundB is started only when it is not already playing, so repeated flag taps do not
		// restart it.
		if(!soundB.isPlaying){soundB.Play();}
		break;
	case PLAYER_RESET:
		TXTA=" ";
		_aniPlayer.CrossFade("walk");
		_aniPlayer["walk"].speed=0.5f;
		break;
		
		
		default:
		break;
		}
		_playerStatus=status;
	}
	
	void PlayerMove(float speed){
		// ClampMagnitude caps each step at speed. For example, a target 0.5 units away at 0.07 per
		// step is within 0.1 after six steps (0.5 − 0.42 = 0.08), and arrival is handled on the
		// next step.
		if (Mathf.Abs (Vector3.Distance (_transPlayer.position, _vec3Target)) >= 0.1f) {
			_vec3Step = Vector3.ClampMagnitude (_vec3Target - _transPlayer.position, speed);
			_playerControl.Move (_vec3Step);
		}else if(_playerStatus==PLAYER_RESET){
			Debug.Log(_playerStatus);
			_isRESET=true;
			_transPlayer.LookAt(hotpoint.transform.position);
			SetPlayerStatus(PLAYER_FASHI);
		}else{
			SetPlayerStatus (PLAYER_IDLE);
		}
	}
	

	/// <summary>
	/// Delayed setup, run 2 s after each enable. It swaps the plane for doctorW and records the
	/// start position and tap plane. It sets the current position as the target, so the character
	/// begins idle where it stands.
	/// </summary>
	IEnumerator WaitAndSetUp(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		plane.SetActive (false);
		doctorW.SetActive (true);
		// Uses whichever active CharacterController FindObjectOfType returns from the whole scene;
		// PlayerMove moves that controller.
		_playerControl = FindObjectOfType(typeof(CharacterController)) as CharacterController;
		_aniPlayer = doctorW.GetComponent<Animation>();
		_start = _transPlayer.position;
		_planePlayer = new Plane (_transPlayer.up, _transPlayer.position);
		_vec3Target = _transPlayer.position;
		SetPlayerStatus (PLAYER_IDLE);
		_isRESET = false;
	}
}
