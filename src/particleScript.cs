using UnityEngine;

public class particleScript : MonoBehaviour {
	public bool fixSortOrder=true;
	// Use this for initialization
	void Start () {
	if(fixSortOrder){
		// Sorting order 15 draws the effect above the lower sprite layers; set fixSortOrder to
		// false to keep the prefab's order.
		GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder=15;
		}
	
	}
	
	// Update is called once per frame
	void Update () {
	
	// The object destroys itself once its particle system stops playing. A looping system
	// therefore never triggers this.
	if(!GetComponent<ParticleSystem>().isPlaying){
		Destroy(gameObject);
		}
	
	}
	
	void autoBoom(){
		
		}
}
