/*
 * Moves an asteroid each frame by steps scaled from the player's UniversalSpeed, and breaks it
 * into two small parts once the big part reports dead. It destroys itself when bullets run out,
 * all parts are gone, it passes y 5.5, or killALL is set.
 */
using UnityEngine;

public class asteroidScript : MonoBehaviour {

	private GameObject trackPlayer;
	private playerScript pS;
	private float xInference = 0.0005f;
	private float yInference = 0.015f;
	public GameObject bigPart;
	public GameObject smallA;
	public GameObject smallB;
	public bool stoped=false;
	public GameObject boom;
	public int life=1;
	bool removedbig = false;

	// Use this for initialization
	void Start () {
		trackPlayer = GameObject.FindGameObjectWithTag ("Player");
		pS = trackPlayer.GetComponent <playerScript> ();
		// An asteroid spawned right of centre drifts left instead, toward x 0.
		if (transform.position.x > 0f) {
			xInference = -1 * xInference;
		}
		// Integer Random.Range excludes 4, so values 0 to 3 give a one-in-four chance of the
		// slower vertical speed.
		int randomfact = Random.Range (0, 4);
		if (randomfact == 1) {
			yInference = 0.0095f;
		}
	}

	float UniversalSpeed(){
		return pS.UniversalSpeed;
	}

	float xValue(){
		// The step is per frame and is not time-scaled: with UniversalSpeed 2, x moves 0.001 each
		// frame.
		float xV = xInference * UniversalSpeed();
		if (stoped) {
			xV = 0;
		}
		return xV;
	}
	float yValue(){
		float yV = yInference * UniversalSpeed();
		// After the break-up, stoped no longer zeroes the vertical step, so the small parts keep
		// moving.
		if (stoped && !removedbig) {
			yV = 0;
		}
		return yV;
	}
	
	// Update is called once per frame
	void Update () {
		if (pS.paused == true) {
			return;
		}
		if (pS.noBullets) {
			Instantiate (boom, transform.position, transform.rotation);
			Destroy (this.gameObject);
		}
		if (!removedbig) {
			if(stoped){
				yInference=0;
				xInference=0;
			}
			transform.position = new Vector3 (transform.position.x+xValue(), transform.position.y+yValue(), transform.position.z);
			if(bigPart.GetComponent<bigAsteroidScript>().dead){
				Instantiate(boom,transform.position,transform.rotation);
				removedbig=true;
				smallA.SetActive(true);
				smallB.SetActive(true);
				bigPart.GetComponent<CircleCollider2D>().enabled=false;
				bigPart.GetComponent<SpriteRenderer>().enabled=false;
			}
		}else{
			if(GetComponent<CircleCollider2D>().enabled){
				GetComponent<CircleCollider2D>().enabled=false;
				// This runs only on the first frame after the break-up, because the collider is
				// then disabled, so a stopped asteroid gets vertical speed 0.007 once.
				if(stoped){
					yInference=0.007f;
				}
			}
			transform.position = new Vector3 (transform.position.x, transform.position.y+yValue(), transform.position.z);
		}
		// Unity compares destroyed objects as false, so this holds once all three parts are gone.
		if (!smallA && !smallB && !bigPart) {
			Destroy(this.gameObject);
		}
		if (transform.position.y > 5.5f || bigPart.GetComponent<bigAsteroidScript>().killALL) {
			Destroy(this.gameObject);
		}
	}
}
