/*
 * Caches its own transform on Awake and looks up the Player-tagged object as Target on Start.
 */
using UnityEngine;

public class enemyai : MonoBehaviour {

	public Transform Target;
	public int speed = 3;
	public Transform mytransform;

	
	void Awake () {
	
		mytransform = transform;

	
	}
	void Start () {
	
		Target = GameObject.FindWithTag("Player").transform;
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
}
