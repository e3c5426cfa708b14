/*
 * Draws both particle systems at sorting order 15 and destroys this object once neither is
 * playing.
 */
using UnityEngine;

public class particleMasterScript : MonoBehaviour {
public ParticleSystem partA;
public ParticleSystem partB;

	// Use this for initialization
	void Start () {
	
	partA.GetComponent<Renderer>().sortingOrder=15;
	partB.GetComponent<Renderer>().sortingOrder=15;
	
	
	}
	
	void Update () {
	
	if(partA.isPlaying==false && partB.isPlaying==false){
		Destroy(gameObject);
		}
	
	}
	

}
