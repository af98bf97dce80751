/*
 * Makes the object pulse by lerping its local scale between two X/Y values and two Z values,
 * swapping the ends every two seconds (t rises by 0.5 per second).
 */
using UnityEngine;

public class hotpoint : MonoBehaviour {
	
	/// <summary>
	/// Static, so every hotpoint instance reads and advances the same phase.
	/// </summary>
	static float t = 0.0f;
	float now;
	float nowZ;
	public float minimum=-0.009421269f;
	public float maximum=-0.01082437f;
	public float minimumZ=-0.01570213f;
	public float maximumZ=-0.01804063f;
	
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
		now = Mathf.Lerp(minimum,maximum,t);
		nowZ = Mathf.Lerp(minimumZ,maximumZ,t);
		transform.localScale=new Vector3 (now,now,nowZ);

		t += 0.5f * Time.deltaTime;
		
		if(t > 1.0f)
		{
			float temp = maximum;
			maximum = minimum;
			minimum = temp;
			temp=maximumZ;
			maximumZ=minimumZ;
			minimumZ=temp;
			t = 0.0f;
		}

	}
}
