/*
 * Draws the start menu with IMGUI on a 1920×1080 layout scaled to the screen. It shows a
 * background, an animated button that loads HelloAR_02, a quit button, and an instructions button.
 * The instructions button opens a panel with its own close button.
 */
using UnityEngine;

public class level1 : MonoBehaviour {

	public Texture BUttonTEX1;
	public Texture BUttonTEX2;
	public Texture BUttonTEX3;
	public Texture BUttonTEX4;
	public float OffsetX;
	public float OffsetY;
	public float ScaleX;
	public float ScaleY;
	public float OffsetZ;

	bool shuoming;
	Rect drawPos;

	public Texture[] frameTex;
	private float fps = 5;
	private float time;
	private int currentIndex;

	// Use this for initialization
	void Start () {
		// Converts layout pixels to screen pixels: on a 1280×720 screen both scales are 2/3, so x
		// = 200 lands at about 133.
		ScaleX = Screen.width / 1920f;
		ScaleY = Screen.height / 1080f;
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void OnGUI(){

		GUI.DrawTexture (new Rect(0,0,1920*ScaleX,1080*ScaleY),BUttonTEX4);
		
		int sum = frameTex.Length;
		// Both width and height use ScaleX, so the square button stays square on any aspect ratio.
		if (GUI.Button(new Rect(200f*ScaleX,340f*ScaleY,400f*ScaleX,400f*ScaleX),frameTex[currentIndex],GUIStyle.none)) {
			Application.LoadLevel("HelloAR_02");		
		}
	
		
		time += Time.deltaTime;
		
		//如果经过的时间达到一帧的间隔则切换下一帧图片
		if (time>=1f/fps)
		{
			currentIndex++;			//下一帧
			time = 0;				//时间置零
			if (currentIndex>=sum)
			{
				currentIndex=0;
			}
		}	
		if(GUI.Button(new Rect(1500f*ScaleX, 950f*ScaleY,300f*ScaleX,100f*ScaleX),BUttonTEX2,GUIStyle.none)){
			Application.Quit();		
		}
		if(GUI.Button(new Rect(1000f*ScaleX, 950f*ScaleY,300f*ScaleX,100f*ScaleX),BUttonTEX1,GUIStyle.none)){
			shuoming=true;		
		}
		// The panel stays open across OnGUI calls until its own button clears shuoming.
		if (shuoming) {
			GUI.DrawTexture(new Rect(710f*ScaleX,340f*ScaleY,500f*ScaleX,380f*ScaleY),BUttonTEX3);
			if(GUI.Button(new Rect(860f*ScaleX, 640f*ScaleY,200f*ScaleX,67f*ScaleX),BUttonTEX2,GUIStyle.none)){
				shuoming=false;		
			}
		}
	}
}
