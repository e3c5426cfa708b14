/*
 * Runs a ten-second magnet countdown for the player. clockToDown ticks once a second and holds
 * while the game is paused, starts blinking between two colors at tick 8, and at tick 10 hides the
 * object and clears the player's magnetized flag. Update flips the x scale whenever it is not half
 * of the grandparent's.
 */
using UnityEngine;

public class magnetScript : MonoBehaviour {
	public int counter;
	public Color one; 
	public Color two; 
	private bool colored;
	
	private playerScript pS;
	private SpriteRenderer thisSR;
	
	void Awake () {
		pS = GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>();
		thisSR=GetComponent<SpriteRenderer>();
	}
	
	void activateIt(){
		colored = false;
		thisSR.color=one;
		counter=0;
		
	}
	
	void Update () {
	
	if(transform.parent.parent.localScale.x!=(transform.localScale.x*2.0f)){
		transform.localScale=new Vector3(-1.0f*transform.localScale.x,transform.localScale.y,transform.localScale.z);
	}
	
	
	}
	
	void blink(){
		
		// blink stops on its own once counter falls to 5 or below, as after activateIt resets it
		// to 0.
		if(counter<5){return;}
		if(colored){
			colored=false;
			thisSR.color=one;
		}else{
			colored=true;
			thisSR.color=two;
			}
			
		Invoke("blink",0.1f);
	}
	
	public void forcedStop(){
	counter=10;	
	colored=false;
	thisSR.color=one;
	pS.magnetized = false;
	gameObject.SetActive(false);
	Invoke("activateIt",1.15f);
	}
	
	public void clockToDown () {
		
		if(pS.paused==true){Invoke("clockToDown",1.0f);return;}
		
			counter++;
			if(counter==8){blink();}
		
			if(counter<10){
			Invoke("clockToDown",1.0f);
			}else{
			counter=0;
			gameObject.SetActive(false);
			pS.magnetized=false;
			activateIt();
			}
			
	}
}
