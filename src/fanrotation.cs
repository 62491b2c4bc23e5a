using UnityEngine;

public class fanrotation : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// 1000 degrees per second around local Y, independent of frame rate.
		transform.Rotate(0,1000*Time.deltaTime,0,Space.Self);
	
	}
}
