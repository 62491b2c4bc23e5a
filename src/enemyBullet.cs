/*
 * Moves a projectile forward along its own axis every frame, 10 units if tagged enemyBullet and 4
 * otherwise, and destroys it on its first collision.
 */
using UnityEngine;

public class enemyBullet : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(this.transform.tag == "enemyBullet"){
			transform.Translate(Vector3.forward*10,Space.Self);
		}else{
			transform.Translate(Vector3.forward*4,Space.Self);
		}
	
	}
	void OnCollisionEnter(Collision col){

		if(col.collider.tag == "Player"){
			// Only enemyBazooka shots hurt the player: they vibrate the device, play the blood
			// animation and take 0.25 off health.
			if(this.transform.tag=="enemyBazooka"){
				Handheld.Vibrate();
			GameObject.Find("blood").transform.animation.Play();
			PlayerPrefs.SetFloat("health",PlayerPrefs.GetFloat("health")-0.25f);
			}
		}
		Destroy(this.gameObject);
	}
}
