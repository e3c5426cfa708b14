/*
 * Runs a Unity game screen from one MonoBehaviour. It sets up ads, the Soomla store and
 * achievements, then each frame reads touches and handles them according to the integer mode. In
 * mode 0, a tap on empty space starts a run. Mode 2 handles taps during play (fall or pause).
 * Modes 1 and 4 share a button panel matched by collider name, and mode 4 is entered by itself
 * when the player's life reaches 0. A level change seen in Update either schedules the
 * warning-then-boss sequence or calls stageCreator to release pooled enemies, while poolItem
 * reschedules itself every second to feed items.
 */
using UnityEngine;
using System.Collections;
using Soomla;
using Soomla.Store;
using UnityEngine.Advertisements;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;


namespace Soomla.Store.Example
{
	public class listernerScript :MonoBehaviour {
		
		/// <summary>
		/// Current screen state; changeMode sets it together with the "mode" parameters of the
		/// text, pad and own Animators, and Start sends the inspector value to textAnimator.
		/// </summary>
		public int mode;

		public Animator padAnimator; //baixo
		public Animator textAnimator; //texto
		public Animator vibraAnimator;
		public Animator musicAnimator;
		public Animator soundAnimator;
		public Animator controlModeAnimator;
		public GameObject player;
		private playerScript pS;
		public GameObject asteroid;
		
		public GameObject item;
		
		public GameObject gameStage;
		private bgScript gameStageScript;
		private storeScript storeScpt;
		private bool tutorialActive;
		public Animator tutorial;
		
		private poolScript poolResources;
		
		public AudioClip pUndo;
		public AudioClip pTouch;
		public AudioClip pPause;
		public AudioClip pUnPause;
		
		/// <summary>
		/// Inspector flag: setting it makes the next Update fade the music, flash the warning and
		/// call the boss 3.2 s later, then clear itself.
		/// </summary>
		public bool bossTest;
		/// <summary>
		/// Takes one screenshot on the next Update; screenIndex numbers the files screenshot0.png,
		/// screenshot1.png and so on.
		/// </summary>
		public bool screenGrabIt;
		private int screenIndex;
		
		private djScript myDJ;
		
		/// <summary>
		/// Last level Update acted on; in mode 2 a different value from playerScript runs the stage
		/// or boss logic once and is stored here, and starting a run resets it to 1.
		/// </summary>
		private int levelHolder = 1;
		private int itemFreqMax = 2;
		
		/// <summary>
		/// Position in poolItem's 20-tick cycle, kept in 0..19.
		/// </summary>
		private int itemIndex;
		
		public static System.Collections.Generic.List<SingleUseVG> SingleUseVgs = null;
		
		private string thanksA; 
		private string videoA; 
		private string gamesA; 

		public void onSoomlaStoreInitialized(){}
		
		/// <summary>
		/// Runs before Start; Unity Ads is initialized only where supported, and the frame-rate cap
		/// and no-sleep setting apply to the whole app.
		/// </summary>
		void Awake(){
			if (Advertisement.isSupported) {
				Advertisement.allowPrecache = true;
				Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
			} else {
				Debug.Log ("Platform not supported");
			}
			
			Application.targetFrameRate = 30; // FRAMERATE
			Screen.sleepTimeout = SleepTimeout.NeverSleep; //SCREEN SLEEP
			
		}
		
		/// <summary>
		/// Collects the references that Update and the helpers use without null checks, so the
		/// player, the "pool"-tagged object, gameStage and the child djScript and storeScript must
		/// all exist.
		/// </summary>
		void Start () {
		pS = player.GetComponent<playerScript>();
		myDJ = gameObject.GetComponentInChildren<djScript>();
		
		storeScpt = gameObject.GetComponentInChildren<storeScript>();
			
			poolResources = GameObject.FindGameObjectWithTag("pool").GetComponent<poolScript>();
			
			gameStageScript = gameStage.GetComponent<bgScript>();
			
			thanksA = "YOUR_THANKS_ACHIEVEMENT_ID"; 
		videoA = "YOUR_VIDEO_ACHIEVEMENT_ID"; 
		gamesA = "YOUR_GAMES_ACHIEVEMENT_ID"; 
		// Reported with full progress on every launch.
		reportAchiev(thanksA);
			
			textAnimator.SetInteger("mode",mode);
			
			musicAnimator.SetBool("off",PlayerPrefs.GetInt("musicOff")==1);
			soundAnimator.SetBool("off",PlayerPrefs.GetInt("soundOff")==1);
			
			// A zero "model" key means the prefs were never set up, so defaults are written once:
			// "m1" and "um" become 1, the other unlock keys 0, and the tutorial counter "tut" 0.
			if(PlayerPrefs.GetInt("model")==0){ //RESET ALL
				PlayerPrefs.SetInt("model",1); //MODEL
				PlayerPrefs.SetInt("stage",1); //SCENE BG
					PlayerPrefs.SetInt("m1",1);//DONT CHANGE
					PlayerPrefs.SetInt("m2",0);
					PlayerPrefs.SetInt("m3",0);
					PlayerPrefs.SetInt("m4",0);
					PlayerPrefs.SetInt("m11",0);
					PlayerPrefs.SetInt("m12",0);
					PlayerPrefs.SetInt("m13",0);
					PlayerPrefs.SetInt("m14",0);
					PlayerPrefs.SetInt("m99",0);
					PlayerPrefs.SetInt("tres",0);
					PlayerPrefs.SetInt("seis",0);
					PlayerPrefs.SetInt("nove",0);
				
				PlayerPrefs.SetInt("um",1); //SIMPLE
					
					PlayerPrefs.SetInt("tut",0);
					
			}
			
			StoreEvents.OnItemPurchased += onItemPurchased;
		
		
		SoomlaStore.Initialize(new ssINAPP());
		
		}
		
		/// <summary>
		/// Reports 100 percent progress through Unity's Social API, which completes the
		/// achievement; an empty ID returns early, and the result is only logged.
		/// </summary>
		public void reportAchiev(string achievementId)
   {
		if(achievementId== string.Empty){
			return;
		}
	
      Social.ReportProgress(achievementId, 100.0f, (bool success) => {
         Debug.Log(success ? "Reported achiev successfully" : "Failed to report achiev");
      });
   }
		
		void conjureAsteroid(){ //random asteroid creator
		// Spawns just below the visible area, with x in [-2.5, 2.5] and y between -5.55 and -5.33,
		// using this object's rotation.
		Instantiate(asteroid, new Vector3(Random.Range (-2.5f,2.5f),Random.Range(-5.33f,-5.55f),0), transform.rotation);
		}
		
		/// <summary>
		/// Releases the current level's enemy wave from the pool at (0, -8, 0), passing the four
		/// trailing flags and number straight to enemyRelease. Levels 3, 6 and 9 also call the boss
		/// 0.95 s later, and levels outside 1..9 release nothing.
		/// </summary>
		void stageCreator(){ //Bonus Stage Logic
			itemFreqMax+=pS.levelIs();
			
			
		if(pS.levelIs()==1){
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,false,0); 
		
		}else if(pS.levelIs()==2){
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,false,4);
		
		}else if(pS.levelIs()==3){
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,false,2);
		Invoke("bossCalling",0.95f);
		
		}else if(pS.levelIs()==4){
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,true,0);
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,false,4);
	
		
		}else if(pS.levelIs()==5){
		poolResources.enemyRelease(new Vector3(0,-8,0),true,true,false,0); 
		poolResources.enemyRelease(new Vector3(0,-8,0),true,false,false,0);
		
		}else if(pS.levelIs()==6){
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,false,3); 
		Invoke("bossCalling",0.95f);
		
		}else if(pS.levelIs()==7){
		poolResources.enemyRelease(new Vector3(0,-8,0),true,true,false,4); 
		poolResources.enemyRelease(new Vector3(0,-8,0),true,false,false,4);
		
		}else if(pS.levelIs()==8){ 
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,true,0);
		poolResources.enemyRelease(new Vector3(0,-8,0),true,true,false,4);
		poolResources.enemyRelease(new Vector3(0,-8,0),true,false,false,4);
 
		}else if(pS.levelIs()==9){ 
		poolResources.enemyRelease(new Vector3(0,-8,0),false,false,false,5); 
		Invoke("bossCalling",0.95f);
		
		}

		}
		
		/// <summary>
		/// One-second tick that reschedules itself on every path. Tick 0 calls itemRelease(false),
		/// ticks 1, 6, 10 and 15 call itemRelease(true), tick 5 spawns an asteroid, and every tick
		/// drops energy while gravityInfluence is below 4. Example: after tick 19 the index wraps
		/// to 0.
		/// </summary>
		void poolItem (){ //Items Logic

// With no bullets the cycle restarts from tick 0 but keeps ticking.
if(pS.noBullets){
	itemIndex=0;
Invoke("poolItem",1.0f);
	return;
}


		// Paused or dead: this tick is skipped without advancing the index.
		if(pS.paused||pS.life==0){
			Invoke("poolItem",1.0f);
			return;
		}

		
		if(pS.gravityInfluence<4){poolResources.energyRelease();}
		if(itemIndex==1||itemIndex==6||itemIndex==10||itemIndex==15){poolResources.itemRelease(true);}
		if(itemIndex==0){poolResources.itemRelease(false);}
		if(itemIndex==5){conjureAsteroid();}

		Invoke("poolItem",1.0f);
		itemIndex++;
		if(itemIndex>19){itemIndex=0;}

		}
		
		bool isOptions(int isOption){
			if(isOption==1||isOption==5){return true;}
		return false;
		}
		
		/// <summary>
		/// The clip is always assigned but plays only when the "soundOff" pref is 0.
		/// </summary>
		void playThis(AudioClip c){
			GetComponent<AudioSource>().clip=c;
			if(PlayerPrefs.GetInt("soundOff")==0){
				GetComponent<AudioSource>().Play();
			}
			
		}
		void bossCalling(){
			myDJ.callTheBoss ();
			
		}
		
		/// <summary>
		/// Second step of the boss sequence: shows the warning, resets the pool's item round and
		/// schedules the level's wave 2.95 s later. With Update's 1.2 s delay, the wave starts
		/// about 4.15 s after the level change.
		/// </summary>
		void warningSignFlasher(){
			
			gameObject.GetComponentInChildren<warningScript>().warn();
			poolResources.itemRound=0;
			Invoke("stageCreator",2.95f);
		}
		
		
		/// <summary>
		/// Order each frame: debug flags, tutorial progress, quit key, boss and game-over checks,
		/// level-change handling, then touches. Only touches in the Began phase are handled, each
		/// as a zero-length raycast at the finger's world point.
		/// </summary>
		void Update () {//CONTROLLER
			
			if(screenGrabIt){
				screenGrabIt=false;
				Application.CaptureScreenshot("screenshot"+screenIndex+".png");
				screenIndex++;
			}
			
			// The tutorial moves to its touch step when gravityInfluence reaches 4 and closes when
			// it returns to 0 after that step. Dying while the tutorial is shown takes back the
			// count added by tutorialCheck, so it will show again.
			if(tutorialActive){
				if(pS.gravityInfluence==4&&!tutorial.GetBool("touchTut")){
				tutorial.SetBool("touchTut",true);
			 }
			
			if(pS.gravityInfluence==0 && tutorial.GetBool("touchTut")){
				tutorialActive=false;
				tutorial.gameObject.SetActive(false);
				
				
			}
			
				if(pS.life==0 && tutorial.gameObject.activeSelf){
					PlayerPrefs.SetInt("tut",PlayerPrefs.GetInt("tut")-1);
					
				tutorialActive=false;
				tutorial.SetBool("touchTut",false);
				tutorial.gameObject.SetActive(false);
				}
			}
			
			// Escape is also the Android back key; holding it quits.
			if(Input.GetKey(KeyCode.Escape)){ 
			Application.Quit();
			}
 
 			if(bossTest){ 
			 bossTest=false;
			 myDJ.fadeOut();
			 
			 gameObject.GetComponentInChildren<warningScript>().warn();
			 Invoke("bossCalling",3.2f);
			 }

			 // bgScript raises theBossIsDead, and clearing it here makes bFadeOut run once per
			 // boss.
			 if(gameStageScript.theBossIsDead==true){
			 gameStageScript.theBossIsDead=false;
			 myDJ.bFadeOut();
			 }

			// Game over is entered once, because mode 4 fails the mode<4 test on later frames.
			if(pS.life==0 && mode<4){
			changeMode(4);
			}
  
			//cada vez que o level muda, checa se é a hora de bossCalling, se nao chama stageCreator();
			if(pS.levelIs()!=levelHolder){
				
				// levelHolder is updated only in mode 2; bgScript's callTheBoss flag chooses
				// between the 1.2 s delayed warning-and-boss path and an immediate stageCreator.
				if(mode==2){
				levelHolder=pS.levelIs();
				 if(gameStageScript.callTheBoss==true){
					gameStageScript.callTheBoss=false;
					myDJ.fadeOut();
					Invoke("warningSignFlasher",1.2f);
				 }else{
					 poolResources.itemRound=0; 
					 stageCreator(); 
				 }
				}
			}
			
			for(int i=0;i<Input.touchCount;i++){ 
			
			Touch thisTouch = Input.GetTouch(i);
			
			if(thisTouch.phase==TouchPhase.Began){ 
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.GetTouch(i).position), Vector2.zero);
			
			switch(mode){
			
			// A tap on empty space starts a run: mode 2, music and item ticks begin, and on level
			// 1 the tutorial check runs and the first wave comes 2.2 s later; a tap on CONTROL
			// opens mode 1 instead.
			case 0: 
				if(!hit){
				pS.startLevel();
				levelHolder=1;
				changeMode(2);
				poolResources.itemRound=0;
				
					if(pS.levelIs()==1){ 
					tutorialCheck();
					Invoke("stageCreator",2.2f);
					}
				myDJ.stagePlay();
				poolItem();
				}else if(hit.collider.CompareTag("CONTROL")){
					playThis(pTouch);
					changeMode(1);
					
					putTheX(hit.collider.gameObject);
				}
				 
			break;
			
			// During play, a tap off CONTROL calls fallMan, or resumes if paused; a tap on CONTROL
			// toggles pause, and pausing needs shell health above 0.
			case 2: 
				if(!hit||!hit.collider.CompareTag("CONTROL")){
					if(pS.paused==false){
						pS.fallMan();
					}else{
						pS.paused=false;
						playThis(pUnPause);
						myDJ.superUnPause();
					}
				}else if(hit.collider.CompareTag("CONTROL")){
					if(pS.paused==false&&pS.shellScript.health>0){
						pS.paused=true;
						putTheX(hit.collider.gameObject);
						playThis(pPause);
						myDJ.superPause();
						
					}else{
						pS.paused=false;
						putTheX(hit.collider.gameObject);
						playThis(pUnPause);
						myDJ.superUnPause();
					}
				}
				
			break;
			
			// Modes 1 and 4 share this panel; with no hit, mode 4 restarts the game and mode 1
			// goes back to mode 0.
			case 1:
			case 4:
				if(!hit){ 
					if(mode==4){
						//back to game
						restartTheGame();
					}else{ 
						playThis(pUndo);
						changeMode(0);
						
					}
				}else{ 
				
				// Buttons are matched by GameObject name, not tag, so renaming one in the scene
				// leaves its case unreachable.
				switch(hit.collider.name){
				case "CONTROL":
					
					if(mode==1){
					putTheX(hit.collider.gameObject);
					playThis(pUndo);
					changeMode(0);
					}else if(mode==4){	
						//back to game
						restartTheGame();
					}
					
				break;
				
				case "bPickStage":
					putTheX(hit.collider.gameObject);
					playThis(pTouch);
					storeScpt.changeStageOption();
				break;	
				
				case "retry": 
				playThis(pTouch);
					if(mode==4){
					//back to game
					restartTheGame();
					}else{ 
			
					playThis(pUndo);
					changeMode(0);
					}
				break;	
				
				case "bSelectStg":
					storeScpt.selectStage();
				break;	
				
				case "bPickShip":
					putTheX(hit.collider.gameObject);
					playThis(pTouch);
					storeScpt.changeOption();
				break;	
				
				// selectShip gets true when opened from mode 1 and false from the game-over panel.
				case "bSelectShip":
				if(mode==1){
					storeScpt.selectShip(true);
					}else{
					storeScpt.selectShip(false);
					}
				break;	
				
				
				
				
				// Nothing happens if no ad is ready; the video achievement and a reward of 5 are
				// granted only when the result is Finished.
				case "bWatchMovie":
					playThis(pTouch);
					putTheX(hit.collider.gameObject);
					if (Advertisement.isReady ()) {
						ShowOptions opts = new ShowOptions ();
							opts.pause = true;
							opts.resultCallback = (ShowResult result) => {
							if (result.ToString () == "Finished") {
							   reportAchiev(videoA);
							   gibbeMony(5);
							} else {
								  // opt out or some error, give no reward!
							}
						    Debug.Log (result);
							};
						
						Advertisement.Show (null, opts);}
				break;	
					
				case "bMoreGames":
					playThis(pTouch);
					putTheX(hit.collider.gameObject);
					Application.OpenURL("https://play.google.com/store/apps/developer?id=galsatro");
					reportAchiev(gamesA);		
				break;	
				
				// The purchase completes through the store event, so its reward is given in
				// onItemPurchased; a UnityException from BuyItem is only logged.
				case "bDonate":
					playThis(pTouch);
					putTheX(hit.collider.gameObject);
					try {
					StoreInventory.BuyItem("donate_item_id");
					}catch (UnityException ex) {
					Debug.Log("SOOMLA/UNITY " + ex.Message);
					} 
				break;	
				
				case "ACHIEV":
					playThis(pTouch);
					putTheX(hit.collider.gameObject);
					GooglePlayGames.PlayGamesPlatform.Instance.ShowAchievementsUI();
					
					
				break;	
								
				case "LEADER":
					playThis(pTouch);
					putTheX(hit.collider.gameObject);
					GooglePlayGames.PlayGamesPlatform.Instance.ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
				break;	
								
				// Both toggles persist as 0/1 prefs, and djFixVolume applies the new music setting
				// at once.
				case "MUSIC":
					putTheX(hit.collider.gameObject);
					if(PlayerPrefs.GetInt("musicOff")>0){
						playThis(pTouch);
						PlayerPrefs.SetInt("musicOff",0);
						musicAnimator.SetBool("off",false);
					}else{
						playThis(pUndo);
						PlayerPrefs.SetInt("musicOff",1);
						musicAnimator.SetBool("off",true);
					}
					myDJ.djFixVolume();
				break;	
								
				case "SOUND":
					putTheX(hit.collider.gameObject);
					// When unmuting, the click plays after the pref is cleared so that it is
					// heard; when muting, it plays before the pref is set.
					if(PlayerPrefs.GetInt("soundOff")>0){
						PlayerPrefs.SetInt("soundOff",0);
						soundAnimator.SetBool("off",false);
						playThis(pTouch);
					}else{
						playThis(pUndo);
						PlayerPrefs.SetInt("soundOff",1);
						soundAnimator.SetBool("off",true);
					}
				break;	
				
								
				}
				}
			break;
			}
			}
			
			
			}
			
		}
		
		/// <summary>
		/// Shows the tutorial only while "tut" is below 2, so at most two runs count, because
		/// Update gives a count back when the player dies mid-tutorial.
		/// </summary>
		void tutorialCheck(){
			if(PlayerPrefs.GetInt("tut")<2){	
					PlayerPrefs.SetInt("tut",PlayerPrefs.GetInt("tut")+1);
					tutorial.gameObject.SetActive(true);
					tutorialActive=true;
				}
		}
		
		/// <summary>
		/// Adds to the "star" pref balance and asks playerScript to refresh through economyTalks.
		/// </summary>
		void gibbeMony(int mVal){
			PlayerPrefs.SetInt("star",PlayerPrefs.GetInt("star")+mVal);
			pS.economyTalks();
		}
		
		/// <summary>
		/// Press feedback: the button drops 0.02 units, and backTheX raises it by the same amount
		/// 0.1 s later.
		/// </summary>
		void putTheX(GameObject button){
			
			button.transform.position = new Vector3(button.transform.position.x,(button.transform.position.y-0.02f),button.transform.position.z);
			StartCoroutine(backTheX(button,0.1f));
		}
		
		IEnumerator backTheX(GameObject button,float dTime){
			yield return new WaitForSeconds(dTime);
button.transform.position = new Vector3(button.transform.position.x,(button.transform.position.y+0.02f),button.transform.position.z);
		}
		
		
		/// <summary>
		/// Does nothing until bgScript reports BGisReady, or while pS.reset is true, so repeated
		/// taps start only one run; boss music is reset first if it is playing, and on level 1 the
		/// first wave comes 0.2 s later.
		/// </summary>
		void restartTheGame(){
		
		if(!gameStageScript.BGisReady){return;}
		
		if(pS.reset==false){
		
		if(myDJ.boss.isPlaying){
			myDJ.resetStage();
		}
		
			pS.reset=true;
			levelHolder=1;
			changeMode(2);
			poolResources.itemRound=0;
			
			if(pS.levelIs()==1){ 
			tutorialCheck();
			Invoke("stageCreator",0.2f);
			}
		}
		
		}
		
 		/// <summary>
 		/// Every purchase event arrives here; only the donation item grants 50 stars, and other IDs
 		/// are just printed.
 		/// </summary>
 		public void onItemPurchased(PurchasableVirtualItem pvi, string payload){
    
   		if(pvi.ItemId==("donate_item_id")){
      	  	
      	  	print ("COMPRA FEITA"+pvi.ItemId);
      	  	
      	  	gibbeMony(50);
      	  	
		   }else{
		   		print ("ERRO NA HORA DO COMPRA, COMPROU: "+pvi.ItemId);
		   }
			
		}
		
		
		 /// <summary>
		 /// Called 0.2 s after entering mode 1 or 4 to resync both toggle animators with the prefs
		 /// and open the store panel.
		 /// </summary>
		 void lateStore() {
			
			musicAnimator.SetBool("off",PlayerPrefs.GetInt("musicOff")==1);
			soundAnimator.SetBool("off",PlayerPrefs.GetInt("soundOff")==1);
			storeScpt.callStore();
    }
		
		/// <summary>
		/// Keeps the mode field and the three Animators' mode parameters in step; modes 1 and 4
		/// also schedule lateStore.
		/// </summary>
		void changeMode(int m){ 
			 
			 textAnimator.SetInteger("mode",m); 
			 padAnimator.SetInteger("modeIs",m); 
			gameObject.GetComponent<Animator>().SetInteger("mode",m);
			mode=m;
			
			if(m==1||m==4){	
			Invoke("lateStore",0.2f);
			}
			
			}
			
	}
}
