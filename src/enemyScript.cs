/*
 * Drives one pooled enemy from spawn to removal. conjureMe starts setZonePos, which steps the
 * enemy into the lane chosen by enemyConfig; once it arrives it sets started and begins the
 * self-rescheduling natureShoot chain. While started, FixedUpdate moves the enemy by model and,
 * when the player's zone equals eZone, runs the kill: effects, pooled star and item drops, then
 * resetMe. resetMe cancels every pending Invoke, clears started and deactivates the object, which
 * ends the shooting chain. Bullets, stars and items come from the shared pool object, and sounds
 * go through the shared dj object.
 */
using UnityEngine;
using UnityEngine.UI;

public class enemyScript : MonoBehaviour {
	private GameObject trackPlayer;
	public int model;
	public GameObject bullet, ray;
	public Animator shootEffect; 

	public bool midSet;
	public bool zoned, zoneRight;
	private bool started;

	public AudioClip shotOne, shotTwo;
	private playerScript pS;
	private poolScript poolResources;

	private int bossIndex;
	private bool imBoss;
	public bool setToDeath;

	private int shotDecision;

	public Animator monsterAnimator;

	public int eZone;

	public GameObject death;
	public GameObject star;
	public GameObject item;
	private djScript myDJ;
	
	void Start () {
		myDJ = GameObject.FindGameObjectWithTag("dj").GetComponent<djScript>();
		poolResources = GameObject.FindGameObjectWithTag("pool").GetComponent<poolScript>();
		trackPlayer = GameObject.FindGameObjectWithTag("Player");
		pS = trackPlayer.GetComponent<playerScript>();
	}
	void Awake () {
	}

	public void conjureMe()
	{
		Invoke("setZonePos",0.1f);
	}

	/// <summary>
	/// enemyConfig must run before conjureMe, because setZonePos and the kill check read the lane
	/// flags and eZone. Models 0, 4, 6 and 7 count as ordinary enemies and every other model counts
	/// as a boss in the kill report. A mid-lane enemy dies at player zone -2, and any other enemy
	/// at -6.
	/// </summary>
	public void enemyConfig(bool isZoned, bool isZonedRight, bool isMid, int defineModel){
		midSet = isMid;
		zoned = isZoned;
		zoneRight = isZonedRight;
		model = defineModel;

		if(model==0 || model==6 || model == 4 || model==7)
		{
			imBoss=false;
		} else {
			imBoss=true;
		}

		monsterAnimator.SetInteger("model",model);

		if(midSet)
		{
			eZone = -2;
		} else {
			eZone = -6;
		}
		
	}

	/// <summary>
	/// Builds the target spot: y is 0 in the mid lane and -4 otherwise, and x is ±1.6 when zoned
	/// (right is positive) and 0 when not.
	/// </summary>
	Vector3 postSector(){
		Vector3 lane;
		float laneY=-4f;
		if(midSet)
		{
			laneY = 0f;
		}
		
		if(zoned){
			if(zoneRight){
				lane = new Vector3(1.6f,laneY,0f);
			} else {
				lane = new Vector3(-1.6f,laneY,0f);
			}
		} else {
			lane = new Vector3(0f,laneY,0f);
		}

		return lane;
	}

	/// <summary>
	/// Steps 0.02 per axis toward postSector and calls itself again almost at once until it
	/// arrives. Unity's Vector3 == tolerates tiny float error, and the snaps below make arrival
	/// exact: at y -3.95 against a target of -4, the gap of 0.05 is within 0.1 and above 0, so the
	/// position jumps to the target. Arrival starts the first shot 1.7s later and releases the
	/// player's waitFall flag.
	/// </summary>
	void setZonePos()
	{
		if(transform.position==postSector()){
			started = true;
			Invoke("natureShoot", 1.7f);
			if(pS.waitFall)
			{
				pS.waitFall = false;
			}
		} else {

			float x = 0f;
			if(zoned){
				if(transform.position.x>postSector().x)
				{
					x = -0.02f;
				} else if(transform.position.x<postSector().x) 
				{
					x = 0.02f;
				}
			}

			float y = 0f;
			if(transform.position.y>postSector().y){
				y=-0.02f;
			} else if(transform.position.y<postSector().y){
				y=0.02f;
			}
			if((transform.position.y-postSector().y)<=0.1f){
				if((transform.position.y-postSector().y)>0f){
				y=0f;
				transform.position = new Vector3(postSector().x,postSector().y,transform.position.z);
				}
			}

			// The x snap applies only on the side the enemy approaches from, so the sign of the
			// gap depends on zoneRight.
			if(zoned){
				if(zoneRight){
					if((postSector().x-transform.position.x)<=0.1f){
						if(((postSector().x-transform.position.x) )>0f){
							x=0f;
							transform.position = new Vector3(postSector().x,transform.position.y,transform.position.z);
						}
					}
				} else {
					if(((transform.position.x-postSector().x)<=0.1f)){
						if(((transform.position.x-postSector().x) )>0f){
							x=0f;
							transform.position = new Vector3(postSector().x,transform.position.y,transform.position.z);
						}
					}
				}
			}

			transform.position = new Vector3(transform.position.x+x,transform.position.y+y,transform.position.z);
			Invoke("setZonePos",0.00025f);
		}
	}



	void Update () {

		if(pS.monsterReset && started)
		{
			resetMe();
		}

	}

	/// <summary>
	/// The position of -8 on y and the deactivation park the enemy for reuse. CancelInvoke also
	/// drops any queued burst shots.
	/// </summary>
	void resetMe()
	{
		CancelInvoke();
		started = false;
		transform.position = new Vector3(0f,-8f,0f);
		gameObject.SetActive(false);
	}

	void FixedUpdate (){//mover

		if(pS.paused) return;

		// After the player dies, every enemy freezes, and a model 0 enemy switches to its model 6
		// look.
		if(pS.life<=0){
			if(model ==0)
			{
				model = 6;
				monsterAnimator.SetInteger("model",model);
			}
			return;
		}

		if(started){

			if(pS.zone == eZone){
				//zone, enemy kill, animation, item release, desactivate
				pS.enemyKilled(imBoss);

				// Setting eZone to 0 keeps the same zone value from triggering the kill again.
				eZone = 0;

				Instantiate(death, transform.position, transform.rotation);
				poolResources.starRelease(transform.position);

				// Boss drops: models 2 and 3 release three stars in total, plus item 10 or 11
				// (model + 8) when the player has exactly one life. Model 5 releases four stars.
				if(model == 2 || model == 3)
				{
					poolResources.starRelease(transform.position);
					poolResources.starRelease(transform.position);
					if(pS.life==1)
					{
						poolResources.itemSpecificRelease(model+8, transform.position);
					}
				}
				if(model == 5)
				{
					poolResources.starRelease(transform.position);
					poolResources.starRelease(transform.position);
					poolResources.starRelease(transform.position);
				}
				resetMe();
			}



			

			// Ordinary enemies chase the player's x at 0.03 or 0.032 per tick, times the global
			// speed, and ignore gaps of 0.1 or less. A right-zoned enemy never walks left past x
			// 0.5, and a left-zoned one never walks right past -0.5.
			if(model == 0 || model == 6 || model == 4 || model == 7){

				bool movedLeft = false;
				
				if((transform.position.x>trackPlayer.transform.position.x)){
					if((transform.position.x-trackPlayer.transform.position.x)>0.1f){

						if(zoned && zoneRight){
							if(transform.position.x>=0.5f)
							{
								transform.position = new Vector3(transform.position.x-mixedFeelings()*UniversalSpeed(),transform.position.y,transform.position.z);
							}
						} else {
							transform.position = new Vector3(transform.position.x-mixedFeelings()*UniversalSpeed(),transform.position.y,transform.position.z);
						}
						movedLeft=true;
					}
				} 
				// movedLeft stops the right-side check from running after a move to the left in the
				// same tick.
				if(!movedLeft && transform.position.x<trackPlayer.transform.position.x){
					if((trackPlayer.transform.position.x-transform.position.x)>0.1f){

						if(zoned && !zoneRight){
							if(transform.position.x<=-0.5f)
							{
								transform.position = new Vector3(transform.position.x+mixedFeelings()*UniversalSpeed(),transform.position.y,transform.position.z);
							}
						}
						else {
							transform.position = new Vector3(transform.position.x+mixedFeelings()*UniversalSpeed(),transform.position.y,transform.position.z);
						}
					}
				}
			}

			// Model 2 bounces between ±lockValue at 0.05. It stands still while bossIndex is 5,
			// the charged volley, and afterwards restarts in a random direction.
			if(model==2)
			{
				//POSITION CAP, THIS IT CHANGES DIRECTIONS
				if(transform.position.x<-1f*lockValue()){
					eSpeedo = 0.05f;
				} else if(transform.position.x>lockValue()){
					eSpeedo = -0.05f;
				}
				
				//PSE BOSSINDEX MORE BS
				if(bossIndex == 5){
					eSpeedo = 0f;
				} else if(eSpeedo == 0f){
					int i = Random.Range (0, 2);
					if(i==1)
					{
						eSpeedo = -0.05f;
					}else{
						eSpeedo = 0.05f;
					}
				}
				
				transform.position = new Vector3(transform.position.x+eSpeedo*UniversalSpeed(),transform.position.y,transform.position.z);
			}

			// Model 3 drifts at 0.012. At bossIndex 6 it draws a new random speed but keeps the
			// sign it ends up with after the edge checks.
			if(model==3)
			{
				//BOSSINDEX AND PLAYER POSITION INTERACTION
				if(transform.position.x<-1f*lockValue()){
					eSpeedo = 0.012f;
				} else if(transform.position.x>lockValue()){
					eSpeedo = -0.012f;
				}
				
				if(bossIndex == 6){
					if(transform.position.x<-1f*lockValue()){
						eSpeedo = Random.Range(0.085f, 0.03f);
					} else if(transform.position.x>lockValue()){
						eSpeedo = Random.Range(-0.085f, -0.03f);
					}
					if(eSpeedo<0f)
					{
						eSpeedo = Random.Range(-0.085f, -0.03f);
					}else{
						eSpeedo = Random.Range(0.085f, 0.03f);
					}
				}else if(eSpeedo == 0f){
					int i = Random.Range (0, 2);
					if(i==1)
					{
						eSpeedo = -0.012f;
					}else{
						eSpeedo = 0.012f;
					}
				}
				
				transform.position = new Vector3(transform.position.x+eSpeedo*UniversalSpeed(),transform.position.y,transform.position.z);
			}


			
			
		}
		

	}

	

	float eSpeedo = 0.05f;

	/// <summary>
	/// Horizontal bound by screen aspect: 3.5 at 0.75 or wider, 3.0 from 0.625, 2.5 below. Dividing
	/// x by this value also maps x to a stereo pan of about -1..1.
	/// </summary>
	float lockValue()
	{
		if(Camera.main.aspect >= 0.75f )
		{
			return 3.5f;
		} else if(Camera.main.aspect >= 0.625f && Camera.main.aspect<0.75f)
		{
			return (1.2f/0.4f); 
		} else {
			return (1f/0.4f); 
		}
	}

	float natureShotTime = 0.85f;

	float UniversalSpeed()
	{
		return pS.UniversalSpeed;
	}

	/// <summary>
	/// Random per-tick step of 0.03 or 0.032, which keeps chasers from moving in perfect sync.
	/// </summary>
	float mixedFeelings()
	{
		float get = 0.03f;
		int i = Random.Range (0, 2);
		if(i==1)
		{
			get = 0.032f;
		}
		return get;	
	}

	/// <summary>
	/// A global speed below 1 stretches every shot delay fourfold, so the default 0.85s becomes
	/// 3.4s.
	/// </summary>
	float timeToShoot(float nShotTime)
	{
		if(pS.UniversalSpeed < 1f)
		{
			return nShotTime*4;
		} else {
			return nShotTime;
		}
	}

	/// <summary>
	/// Each call fires a volley and schedules the next one. While noBullets or paused is set,
	/// nothing fires and bossIndex holds still, but the chain keeps going.
	/// </summary>
	void natureShoot()
	{
		// resetMe cancels this self-rescheduling chain and clears started.
		if(!started) return;
		if(pS.life<=0) return;

		if(model==0)
		{
			if(!pS.noBullets && !pS.paused){
			shoot(1);
			}

			// A 1-in-36 roll turns a model 0 enemy into model 6 for 1.2s. Model 6 fires nothing
			// and then switches back to 0.
			int i = Random.Range (0, 36);
			if(i==4)
			{	
				model = 6;
				monsterAnimator.SetInteger("model",model);
				Invoke("natureShoot", 1.2f);
			} else {
				Invoke("natureShoot", timeToShoot(natureShotTime));
			}
		}
		else if(model==6){
			if(pS.life>0)
			{
				model = 0;
				monsterAnimator.SetInteger("model",model);
				Invoke("natureShoot", timeToShoot(natureShotTime));
			}
		}
		else if(model==2){
			if(!pS.noBullets && !pS.paused){

				// bossIndex counts volleys. Volley 5 is a single type 2 shot, and bossIndex goes
				// to -1 so the increment below brings it back to 0. The other volleys are a type 1
				// shot plus four or five follow-ups, depending on the player's zone.
				if(bossIndex==5)
				{
					shotDecision = 0;
					shoot(2);
					bossIndex=-1;
					if(pS.zone<-2) Invoke("bulletShot", timeToShoot(0.4f));
				}
				else {
					shoot(1);
					if(pS.zone<-2)
					{
						Invoke("bulletShotOne", timeToShoot(0.08f));
						Invoke("bulletShotOne", timeToShoot(0.2f));
						Invoke("bulletShotOne", timeToShoot(0.32f));
						Invoke("bulletShotOne", timeToShoot(0.4f));
					} else {
						Invoke("bulletShotOne", timeToShoot(0.08f));
						Invoke("bulletShotOne", timeToShoot(0.16f));
						Invoke("bulletShotOne", timeToShoot(0.24f));
						Invoke("bulletShotOne", timeToShoot(0.32f));
						Invoke("bulletShotOne", timeToShoot(0.42f));
					}
				}
				bossIndex+=1;
			}
			
			// This check comes after the increment, so the longer 1.4s pause comes just before the
			// charged volley.
			if(bossIndex==5){
				Invoke("natureShoot", timeToShoot(1.4f));
			}else {
				Invoke("natureShoot", timeToShoot(0.8f));
			}
		}else if(model==3){
				float nextShotTime = 1.2f;
				if(!pS.noBullets && !pS.paused){
					if(bossIndex==6)
					{
						shoot(1);
						Invoke("bulletShotOne", timeToShoot(0.08f));
						Invoke("bulletShotOne", timeToShoot(0.16f));
						Invoke("bulletShotOne", timeToShoot(0.24f));
						bossIndex=-1;
						if(pS.zone<-2) 
						{
							Invoke("bulletShotOne", timeToShoot(0.32f));
							Invoke("bulletShotOne", timeToShoot(0.4f));
							nextShotTime = 1f;							
						}
					}else {

						// Even volleys send type 2 shots with pattern 1 and odd volleys with
						// pattern 2. Beyond zone -2 the player gets an extra shot and a shorter 1s
						// gap.
						if(bossIndex%2==0)
						{
							shotDecision = 1;
						}else{
							shotDecision = 2;
						}
						shoot(2);
						Invoke("bulletShot", timeToShoot(0.08f));
						Invoke("bulletShot", timeToShoot(0.16f));
						Invoke("bulletShot", timeToShoot(0.24f));
						Invoke("bulletShot", timeToShoot(0.32f));
						if(pS.zone<-2) 
						{
							Invoke("bulletShot", timeToShoot(0.4f));
							nextShotTime = 1f;							
						}
					}
					bossIndex+=1;
				}
				if(bossIndex==6){
					Invoke("natureShoot", timeToShoot(1.75f));
				}else {
					Invoke("natureShoot", timeToShoot(nextShotTime));
				}
			}
			else if(model == 4)
		{
			if(!pS.noBullets && !pS.paused){
				shotDecision = 0;
				shoot(2);
			}
			Invoke("natureShoot", timeToShoot(natureShotTime));
		}
			else if(model == 5)
			{
				shotDecision = 0;
				float nextShotTime = 0.75f;
			if(!pS.noBullets && !pS.paused){
				// Every sixth volley of model 5 is a double side spread beyond zone -2, or else a
				// middle shot followed by a type 2 shot. The other volleys fire toward the
				// player's side, or toward a random side in nearer zones; a player within 0.1 of
				// center beyond zone -2 gets only the middle shot.
				if(bossIndex==5)
				{
					bossIndex=-1;
					if(pS.zone<-2)
					{
						shootSidesR();
						shootSidesL();
						Invoke("shootSidesR", timeToShoot(0.1f));
						Invoke("shootSidesL", timeToShoot(0.1f));
						nextShotTime = 1.35f;
					} else 
					{
						shootSidesM();
						Invoke("bulletShot", timeToShoot(nextShotTime*0.5f));
					}
				} else{
					if(pS.zone<-2)
					{

						if(trackPlayer.transform.position.x>0.1f){
							shootSidesR();
						}
						else if(trackPlayer.transform.position.x<-0.1f){
							shootSidesL();
						}
					} else 
					{
						if (Random.Range(0,2) == 0)
						{
							shootSidesR();
						}else{
							shootSidesL();
						}
					}
					if((pS.zone<-2))
					{
						shootSidesM();
					}
					
				}
				bossIndex+=1;
			}
			if(bossIndex==5)
			{
				Invoke("natureShoot", timeToShoot(0.95f));
			}else{
				Invoke("natureShoot", timeToShoot(nextShotTime));
			}
		}else {
			// Model 7 and every unlisted model land here, which schedules nothing, so the chain
			// ends.
			print ("enemy model error");
		}

	}

	void bulletShotOne()
	{
		if(!pS.noBullets && !pS.paused){
			shoot(1);
		}
	}
	void bulletShot()
	{
		if(!pS.noBullets && !pS.paused){
			shoot(2);
		}
	}

	void shoot(int type)
	{
		// Bosses fire from 0.13 above their origin and other enemies from 0.5 above. Models 0 and
		// 4 also add a random x offset between -0.17 and 0.18.
		float yy = 0.5f;
		if(model==2 || model==3 || model == 5){
			yy = 0.13f;
		}

		if(type==1){
			myDJ.playSoundNowPanned(shotOne, transform.position.x/lockValue());
			shootEffect.SetTrigger("shoot");
			float x = 0f;
			if(model==0 || model==4)
			{
				x = Random.Range(-0.17f, 0.18f);
			}
			poolResources.shotOneRelease(new Vector3(transform.position.x+x, transform.position.y+yy, transform.position.z));
		} else if(type == 2){
			myDJ.playSoundNowPanned(shotTwo, transform.position.x/lockValue());
			shootEffect.SetTrigger("shoot");
			// shotDecision is set by the caller before each type 2 shot and passed to the pool as
			// its pattern.
			poolResources.shotTwoRelease(new Vector3(transform.position.x, transform.position.y+yy, transform.position.z), shotDecision);
		}
	}

	void shootSidesM()
	{
		myDJ.playSoundNow(shotOne);
		shootEffect.SetTrigger("shoot");
		poolResources.shotOneRelease(new Vector3(transform.position.x, transform.position.y-0.2f, transform.position.z));
	}
	/// <summary>
	/// Five shots spread from 0.8 to 3.2 units right of the enemy, with the sound panned fully
	/// right. shootSidesL mirrors this to the left.
	/// </summary>
	void shootSidesR()
	{
		myDJ.playSoundNowPanned(shotOne, 1.0f);
		shootEffect.SetTrigger("shoot");
		poolResources.shotOneRelease(new Vector3(transform.position.x+0.8f, transform.position.y-0.1f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x+1.4f, transform.position.y-0.1f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x+2.0f, transform.position.y+0.1f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x+2.6f, transform.position.y+0.2f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x+3.2f, transform.position.y+0.1f, transform.position.z));
	}
	void shootSidesL()
	{
		myDJ.playSoundNowPanned(shotOne, -1.0f);
		shootEffect.SetTrigger("shoot");
		poolResources.shotOneRelease(new Vector3(transform.position.x-0.8f, transform.position.y-0.1f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x-1.4f, transform.position.y+0f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x-2.0f, transform.position.y+0.1f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x-2.6f, transform.position.y+0.2f, transform.position.z));
		poolResources.shotOneRelease(new Vector3(transform.position.x-3.2f, transform.position.y+0.1f, transform.position.z));
	}



}
