/*
 * Shows an image target's content when the printed image is recognised, and acts on requests that
 * MainController raises. When a target is found, it hides the content recorded in
 * MainController.corrent if that belongs to another target. When a target is lost, it records its
 * own transform there, so the last lost scene stays visible until a different image is found. Each
 * frame Update polls MainController._hide and _reset, acts on them and clears them. Because the
 * flags are cleared, only the first target to run Update in that frame answers a request.
 */
using UnityEngine;

namespace EasyAR
{
	public class EasyImageTargetBehaviour : ImageTargetBehaviour
	{

		MainController _main;
		public GameObject inside;

		protected override void Awake ()
		{
			base.Awake ();

			this.TargetFound += OnTargetFound;
			this.TargetLost += OnTargetLost;
			this.TargetLoad += OnTargetLoad;
			this.TargetUnload += OnTargetUnload;
		}

		protected override void Start(){
			base.Start ();
			// Content starts hidden until the target is found.
			HideObjects (transform);
			 _main = FindObjectOfType(typeof(MainController)) as MainController;
			 
		}

		void Update(){
			// _main is looked up in Start, so Update relies on a MainController existing in the
			// scene.
			if (_main._hide) {
				HideObjects(transform);
				_main._hide = false;
			}

			// Switching off and then on makes scene scripts below this object, which set
			// themselves up in OnEnable, start their intro over.
			if (_main._reset) {
				HideObjects(transform);
				_main._reset = false;
				ShowObjects(transform);
			}
		}

		void HideObjects(Transform trans)
		{
			for (int i = 0; i < trans.childCount; i++) {
				HideObjects(trans.GetChild(i));
			}
			if (transform != trans) {
				gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Applied to another target's transform: it deactivates that transform's direct children
		/// and the transform itself, plus this instance's inside object if assigned.
		/// </summary>
		void HideObjectsA(Transform trans)
		{
			Debug.Log ("HIDE "+trans);
			for (int i = 0; i < trans.childCount; i++) {
				trans.GetChild(i).gameObject.SetActive(false);
			}
			trans.gameObject.SetActive (false);

			if (inside != null) {
				inside.SetActive(false);
			}
		}

		void ShowObjects(Transform trans)
		{
			for (int i = 0; i < trans.childCount; i++) {
				ShowObjects(trans.GetChild(i));
			}
			if (transform != trans) {
				gameObject.SetActive(true);
			}
		}

		void ShowObjectsA(Transform trans)
		{
			Debug.Log ("SHOW "+trans);
			trans.gameObject.SetActive (true);
			for (int i = 0; i < trans.childCount; i++) {
				trans.GetChild(i).gameObject.SetActive(true);
			}
		}
		
		void OnTargetFound(ImageTargetBaseBehaviour behaviour)
		{
			// Tells MainController a scene is open, so its back button closes the scene before it
			// would leave the level.
			_main._back = false;
			// corrent is static and shared by every target; it stays null until some target has
			// been lost.
			if (MainController.corrent != null &&
			    MainController.corrent != transform) {
				HideObjectsA(MainController.corrent);
				Debug.Log("hide"+MainController.corrent);
			}
			ShowObjectsA (transform);
			Debug.Log (transform);
			Debug.Log ("Found: " + Target.Id);
		}
		
		void OnTargetLost(ImageTargetBaseBehaviour behaviour)
		{
			MainController.corrent = transform;
			Debug.Log ("Lost: " + Target.Id);
		}
		
		void OnTargetLoad(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
		{
			Debug.Log ("Load target (" + status + "): " + Target.Id + " (" + Target.Name + ")" + "  -> " + tracker);
		}
		
		void OnTargetUnload(ImageTargetBaseBehaviour behaviour, ImageTrackerBaseBehaviour tracker, bool status)
		{
			Debug.Log ("Unload target (" + status + "): " + Target.Id + " (" + Target.Name + ")" + "  -> " + tracker);
		}
	}
}
