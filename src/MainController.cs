/*
 * Holds the flags shared with the scene scripts and draws the sidebar. The scene scripts read
 * zhimu to decide whether to show subtitles. _hide and _reset are one-shot requests that
 * EasyImageTargetBehaviour consumes and clears, and corrent statically records the last lost
 * target. The sidebar toggles subtitles, mutes or unmutes all audio, requests a reset and slides
 * in or out. The back button returns to level1, or hides the found scene and restarts tracking.
 */
using UnityEngine;

public class MainController : MonoBehaviour {

	public bool zhimu;
	public bool _hide;
	public bool _reset;
	public Texture BUttonTEX1;
	public Texture BUttonTEX2;
	public Texture BUttonTEX3;
	public Texture BUttonTEX4;
	public Texture BUttonTEX5;
	public Texture BUttonTEX6;
	public Texture SidebarInTexture;
	public Texture TEX_OUT;
	public static Transform corrent;
	public GameObject screen;
	public float AnchorX;
	public float AnchorY;
	public float ScaleX;
	public float ScaleY;
	public float AnchorOffsetX;
	public GUIStyle btn;
	public GameObject IT;
	public AudioListener listener;
	EasyAR.ImageTrackerBehaviour ITB;
	/// <summary>
	/// A found target clears this, so the first back press closes the current scene and only a
	/// second press loads level1.
	/// </summary>
	public bool _back;
	
	
	void Start () {
		ITB = IT.GetComponent<EasyAR.ImageTrackerBehaviour>();
		zhimu = true;
		_hide = false;
		_reset = false;
		_back = true;
	}

	void Update () {
	}

	void OnTargetLost (EasyAR.ImageTargetBaseBehaviour behaviour)
	{
		ITB.StopTrack ();
	}
	void OnGUI(){

		// Only ScaleX is recomputed; every size here, heights included, is scaled by width / 1920.
		ScaleX = Screen.width / 1920f;
		GUI.DrawTexture(new Rect(Screen.width * AnchorX - 115f*ScaleX+AnchorOffsetX, Screen.height * AnchorY - 420f*ScaleX, 270f*ScaleX, 810f*ScaleX),BUttonTEX5);
		if (GUI.Button(new Rect(Screen.width * AnchorX - 60f*ScaleX+AnchorOffsetX, Screen.height * AnchorY + 120f*ScaleX, 202f*ScaleX, 220f*ScaleX), BUttonTEX1,GUIStyle.none))
		{
			zhimu=!zhimu;

		}
		if (GUI.Button(new Rect(Screen.width * AnchorX - 60f*ScaleX+AnchorOffsetX, Screen.height * AnchorY - 120f*ScaleX, 202f*ScaleX, 220f*ScaleX), BUttonTEX2,GUIStyle.none))
		{	
			// Any non-zero volume counts as unmuted, and unmuting always restores full volume.
			if(AudioListener.volume!=0f){
			AudioListener.volume=0f;}else{
			AudioListener.volume=1f;
			}

		}
		if (GUI.Button(new Rect(Screen.width * AnchorX - 60f*ScaleX+AnchorOffsetX, Screen.height * AnchorY - 370f*ScaleX, 202f*ScaleX, 220f*ScaleX), BUttonTEX3,GUIStyle.none))
		{
			_reset = true;
			
		}

		if (GUI.Button(new Rect(Screen.width *0.07f, Screen.height * 0.05f, 120f*ScaleX, 120f*ScaleX), BUttonTEX6,GUIStyle.none))
		{
				if(_back==true){_back=false;
				Application.LoadLevel("level1");}else{
           	 	_hide=true;
				_back=true;
            	if (screen.activeInHierarchy) {
						screen.SetActive (false);
				}
				// Tracking restarts through ITB, taken from IT in Start.
				ITB.StartTrack();
			}
		}
		if (GUI.Button(new Rect(Screen.width * AnchorX - 110f*ScaleX+AnchorOffsetX, Screen.height * AnchorY - 50f*ScaleX, 50f*ScaleX, 50f*ScaleX), BUttonTEX4,GUIStyle.none))
		{
			// AnchorX is only assigned the literals 0.99f or 0.92f in this code, which makes the
			// exact comparison work. At 0.99 the sidebar is pushed a further 60 scaled pixels
			// right, and at 0.92 the offset is zero.
			if(AnchorX==0.99f){
				AnchorX=0.92f;
				AnchorOffsetX=0;
				BUttonTEX4=TEX_OUT;
			}else{
				BUttonTEX4=SidebarInTexture;
				AnchorX=0.99f;
				AnchorOffsetX=60f*ScaleX;

			}
		}


	}
}
