/*
 * Holds the ship's run state. Start reads the chosen ship and start stage from PlayerPrefs and
 * begins a run. Update performs a requested reset once and moves the ship down while a fall is on.
 * The trigger handler takes bullet hits and pickups. Other objects drive the ship through the
 * public methods and flags.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The ship: lives and shell, level and score, the fall attack, pickups and power-ups, and the
/// retry. zone is the depth the fall has reached: 0 at rest, -2 at the mid lane, -6 at the bottom.
/// </summary>
public class playerScript : MonoBehaviour {
	public float UniversalSpeed = 1;
	public bool paused, noBullets, magnetized, shielded, shakeScreen, reset, waitFall, monsterReset;
	public int life, model, zone, gravityInfluence;
	public Animator playerDirection;
	public shellScript shellScript;

	public fillerScript filler;
	public GameObject vds;
	public bubbleScript bubble;
	public clockScript clock;
	public magnetScript magnet;
	public Text starText;

	private int level = 1;
	private int score;
	private bool meterFull;

	void Start () {
		model = PlayerPrefs.GetInt("model");
		level = startStage();
		newRun();
		meterFull = true;
		economyTalks();
	}

	/// <summary>
	/// A stored stage of 0, which is also what an unset key gives, means stage 1.
	/// </summary>
	int startStage(){
		if(PlayerPrefs.GetInt("stage")==0){return 1;}
		return PlayerPrefs.GetInt("stage");
	}

	void newRun(){
		life = 3;
		shellScript.health = 3;
		score = 0;
		releaseFall();
		waitFall = true;
		noBullets = false;
		paused = false;
	}

	public void startLevel(){
		level = startStage();
		model = PlayerPrefs.GetInt("model");
		newRun();
	}

	/// <summary>
	/// A start stage chosen in the shop counts at once, also for a retry.
	/// </summary>
	public void levelFromStage(){
		level = startStage();
	}

	public int levelIs(){
		return level;
	}

	public int scoreIS(){
		return score;
	}

	public void nextLevel(){
		level++;
		// Reaching 3, 6 or 9 sets the prefs keys that storeScript reads to open those start
		// stages.
		if(level==3){PlayerPrefs.SetInt("tres",1);}
		if(level==6){PlayerPrefs.SetInt("seis",1);}
		if(level==9){PlayerPrefs.SetInt("nove",1);}
	}

	public void enemyKilled(bool boss){
		score += boss ? 5 : 1;
	}

	public void fallMan(){
		// A fall starts only with a life left, waitFall off, no fall running and a full meter. The
		// meter then stays empty until touchInfluence refills it.
		if(life>0 && !waitFall && gravityInfluence==0 && meterFull){
			gravityInfluence = 4;
			meterFull = false;
			filler.emptyItWith();
		}
	}

	public void releaseFall(){
		gravityInfluence = 0;
		zone = 0;
		transform.position = new Vector3(transform.position.x,2f,transform.position.z);
	}

	public void touchInfluence(){
		meterFull = true;
	}

	public void vdsActivateView(){
		vds.SetActive(true);
	}

	public void vdsDesactivateView(){
		vds.SetActive(false);
	}

	public void economyTalks(){
		starText.text = PlayerPrefs.GetInt("star").ToString();
	}

	void Update () {
		// monsterReset keeps the reset to one pass until resetDone clears both flags 0.5 s later.
		if(reset && !monsterReset){
			newRun();
			stopPowers();
			monsterReset = true;
			Invoke("resetDone",0.5f);
		}
		// The fall moves 0.2 per frame at speed 1, not per second, so from y = 2 it reaches the
		// floor of -4 in 30 frames. zone = round(y) - 2, so y = 0 gives -2 and y = -4 gives -6.
		// Math.Round rounds halves to even, so y = -2.5 gives -4.
		if(gravityInfluence==4 && !paused){
			float y = transform.position.y-0.2f*UniversalSpeed;
			if(y<-4f){y=-4f;}
			transform.position = new Vector3(transform.position.x,y,transform.position.z);
			zone = (int)System.Math.Round(y)-2;
		}
	}

	void resetDone(){
		reset = false;
		monsterReset = false;
	}

	void stopPowers(){
		if(shielded){bubble.forcedStop();}
		// The clock counts as running while UniversalSpeed is below 1, the value its pickup lowers
		// to 0.5.
		if(UniversalSpeed<1){clock.forcedStop();}
		if(magnetized){magnet.forcedStop();}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(life==0){return;}
		if(col.CompareTag("bullet")){
			// A shield takes the whole hit: the bullet is not exploded and nothing is lost.
			if(shielded){return;}
			col.GetComponent<bulletsAndRayScript>().explodeItself();
			shakeScreen = true;
			shellScript.health--;
			// Example: with life 2 and health 1, the hit leaves health 0 and life 1, then health
			// goes back to 3. With life 1, the same hit ends at life 0 and health 0.
			if(shellScript.health<=0){
				life--;
				if(life>0){shellScript.health = 3;}
			}
			if(life==0){
				level = startStage();
				stopPowers();
				releaseFall();
			}
			return;
		}
		if(col.CompareTag("star")){
			PlayerPrefs.SetInt("star",PlayerPrefs.GetInt("star")+1);
			economyTalks();
		}else if(col.CompareTag("energy")){
			filler.fillItWith();
		}else if(col.CompareTag("item")){
			catchItem(col.name);
		}else{
			return;
		}
		// Caught pickups return to the pool's free state, inactive at (0, 8, 0). Any other tag has
		// already returned above without this.
		col.gameObject.SetActive(false);
		col.transform.position = new Vector3(0f,8f,0f);
	}

	/// <summary>
	/// A power-up that is running is not started again.
	/// </summary>
	void catchItem(string itemName){
		if(itemName=="bubble" && !shielded){
			shielded = true;
			bubble.gameObject.SetActive(true);
			bubble.Invoke("clockToDown",1f);
		}else if(itemName=="clock" && UniversalSpeed>=1){
			UniversalSpeed = 0.5f;
			clock.gameObject.SetActive(true);
			clock.Invoke("clockToDown",1f);
		}else if(itemName=="magnet" && !magnetized){
			magnetized = true;
			magnet.gameObject.SetActive(true);
			magnet.Invoke("clockToDown",1f);
		}else if(itemName=="life"){
			life++;
		}
	}
}
