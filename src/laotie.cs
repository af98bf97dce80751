/*
 * Holds hand at a fixed local pose under iron whenever this component is enabled. When a collider
 * named laotie enters the trigger, it moves hand under this object, so hand then follows it.
 */
using UnityEngine;

public class laotie : MonoBehaviour {

	public GameObject hand;
	private Vector3 startP;
	private Vector3 startO;
	public Transform iron;

	// Use this for initialization
	void Start () {
		startP=new Vector3 (-0.51272f, 0.015096f, -1.6902f);
		startO= new Vector3(-16.153f,-35.168f,2.322f);
		hand.transform.localEulerAngles=startO;
		hand.transform.localPosition=startP;
	}
	
	void OnEnable(){
		// Reparenting first makes the pose below relative to iron; on the first enable this runs
		// before Start, while startO and startP are still zero.
		hand.transform.parent=iron;
			hand.transform.localEulerAngles=startO;
			hand.transform.localPosition=startP;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	
	void OnTriggerEnter(Collider other){
				Debug.Log ("OKKKKKK");
	Debug.Log(other.gameObject.name);
	if (other.gameObject.name =="laotie") {
						Debug.Log(other.gameObject.name);
					
						hand.transform.parent=transform;
				}
		}
}
