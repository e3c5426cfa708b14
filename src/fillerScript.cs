/*
 * Runs a touch meter whose bar fills as its x scale shrinks toward 0. Each fillItWith call starts
 * a short fillFill chain that lowers the scale to the next fixed step. When the scale reaches 0,
 * the meter is full: the bar resets to full width, its colours cycle and the player script is
 * told. emptyItWith cancels the filling, stops the colour cycle and regrows the bar, so the meter
 * is ready to fill again. Animator triggers and loop flags drive the move and shake effects, and
 * inspector values in Update can fire each action once.
 */
using UnityEngine;
using UnityEngine.UI;

public class fillerScript : MonoBehaviour {
	public GameObject player;
	public Color c0, c1,c2,c3, cZ;



	private int colorIndex;
	public float theActualRatioIs;

	public SpriteRenderer touchScream;
	public GameObject fillBar;
	
	private int fiveFill, floatIndex, floatIndexInverse;
	
	
	public int modeBeta;//debug
	private int animIndex;
	private bool FULL;

	private Animator myAnimator;
	public int whatToDo;

	private playerScript pS;
	private SpriteRenderer fillBarSR;

	// Use this for initialization
	void Start () {
		pS = player.GetComponent<playerScript>();

		fillBarSR = fillBar.GetComponent<SpriteRenderer>();
		myAnimator = GetComponent<Animator>();
		colorIndex=1;
		fillerFull();


	}



	void Update () {
		// Mirrors the bar's x scale every frame for inspection.
		theActualRatioIs = fillBar.transform.localScale.x;

		// modeBeta and whatToDo act as one-shot commands set from the inspector, and each is reset
		// to 0 after running.
		if(modeBeta==1)
		{
			modeBeta=0;
			fillItWith();
		}else if(modeBeta==2)
		{
			modeBeta=0;
			emptyItWith();
		}

		if(whatToDo == 1)
		{
			//anim loop move
			discoManager(true,true);
			whatToDo=0;
		} else if(whatToDo == 2)
		{
			//anim No loop move
			discoManager(true,false);
			whatToDo=0;
		} else if(whatToDo == 3)
		{
			//anim loop shake
			discoManager(false,true);
			whatToDo=0;
		} else if(whatToDo == 4)
		{
			//anim No loop shake
			discoManager(false,false);
			whatToDo=0;
		} else if(whatToDo == 5)
		{
			//anim Boolean shake off
			myAnimator.SetBool("bShake", false);
			whatToDo=0;
		} else if(whatToDo == 6)
		{
			//anim Boolean move off
			myAnimator.SetBool("bMove", false);
			whatToDo=0;
		}
	}

	/// <summary>
	/// Cycles colours 1→2→3 every 0.05s. A colorIndex of 0, set by emptyItWith, matches no branch,
	/// so the cycle stops.
	/// </summary>
	void fillerFull(){ //cycle colors //EPILEPSY
		if(colorIndex==3)
		{
			colorIndex=1;
			fillBarSR.color = c1;
			Invoke("fillerFull",0.05f);
		}else if(colorIndex==1)
		{
			colorIndex=2;
			fillBarSR.color = c2;
			Invoke("fillerFull",0.05f);
		}else if(colorIndex==2)
		{
			colorIndex=3;
			fillBarSR.color = c3;
			Invoke("fillerFull",0.05f);
		}

	}

	public void fillItWith ()
	{
		fillFill();
	}

	/// <summary>
	/// Cancelling both chains first keeps a fill in progress from shrinking the bar while it
	/// regrows. The scale is set to 0 so that fillerEmpty's ten 0.1 steps reach 1.
	/// </summary>
	public void emptyItWith(){ //empty 0
		CancelInvoke("fillFill");
		CancelInvoke("fillerEmpty");
		fillBar.transform.localScale = new Vector3(0f, fillBar.transform.localScale.y, fillBar.transform.localScale.z);
		colorIndex=0;
		floatIndex=0;
		floatIndexInverse=0;
		touchScream.color = cZ;
		FULL=false;

		discoManager(false,true);

		fillBarSR.color = c0;
		pS.vdsDesactivateView();
		fillerEmpty();
	}

	void fillerEmpty(){ //empty 1
		if(floatIndexInverse==10)
		{
			myAnimator.SetBool("bShake", false);
			myAnimator.SetBool("bMove", false);
			floatIndex=0;
			floatIndexInverse=0;

			// Setting the scale to exactly 1 removes the drift left by adding 0.1 ten times.
			fillBar.transform.localScale = new Vector3(1f, fillBar.transform.localScale.y, fillBar.transform.localScale.z);

		} else {
			floatIndexInverse+=1;
			fillBar.transform.localScale = new Vector3(fillBar.transform.localScale.x+0.1f, fillBar.transform.localScale.y, fillBar.transform.localScale.z);
			Invoke("fillerEmpty",0.01f);
		}


	}

	/// <summary>
	/// One fillItWith call runs five ticks 0.02s apart. Four ticks shave 0.02 each, and the fifth
	/// snaps to fPrecision for the current step. Over five calls the scale goes
	/// 1→0.8→0.6→0.4→0.3→0. Once floatIndex reaches 5, the method does nothing until emptyItWith
	/// resets it.
	/// </summary>
	void fillFill(){

		if(floatIndex<5){
			fiveFill+=1;
			if(fiveFill == 1)
			{
				discoManager(true,false);
			}


			if(fiveFill < 5)
			{

				fillBar.transform.localScale = new Vector3(fillBar.transform.localScale.x-0.02f, fillBar.transform.localScale.y, fillBar.transform.localScale.z);
				Invoke("fillFill", 0.02f);
			} else {
				fiveFill=0;
				fillBar.transform.localScale = new Vector3(fPrecision(), fillBar.transform.localScale.y, fillBar.transform.localScale.z);
				floatIndex+=1;
			}
		

			// Only the fifth step snaps to exactly 0, so this is where the meter counts as full.
			// The player's view is enabled only while the player is still alive.
			if(fillBar.transform.localScale.x==0f)
			{
				FULL = true;
				discoManager(true,true);
				fillBar.transform.localScale = new Vector3(1f, fillBar.transform.localScale.y, fillBar.transform.localScale.z);
				colorIndex=1;
				fillerFull();
				touchScream.color = c0;
				pS.touchInfluence();
				if(pS.life>0)
				{
					pS.vdsActivateView();
				}
			}
		
		}
		
	}

	float fPrecision()
	{
		if(floatIndex==0)
		{
			return 0.8f;
		} else if(floatIndex==1)
		{
			return 0.6f;
		}else if(floatIndex==2)
		{
			return 0.4f;
		}else if(floatIndex==3)
		{
			return 0.3f;
		}else if(floatIndex==4)
		{
			return 0f;
		}else{
			return 0f;
		}
		
	}

	public void stopFullFillerAnimation()
	{
		myAnimator.SetBool("bMove", false);
	}

	/// <summary>
	/// The request is ignored while a loop flag is set, so a looping move or shake must be turned
	/// off (whatToDo 5 or 6, or stopFullFillerAnimation) before another effect can start. A loop
	/// request sets its flag, and every request fires its trigger.
	/// </summary>
	public void discoManager(bool isMove, bool isLoop)
	{
		if(myAnimator.GetBool("bMove") || myAnimator.GetBool("bShake"))
		{
			return;
		}
		if(isMove)
		{
			if(isLoop)
			{
				myAnimator.SetBool("bMove", true);
			}
			myAnimator.SetTrigger("move");
		} else {
			if(isLoop)
			{
				myAnimator.SetBool("bShake", true);
			}
			myAnimator.SetTrigger("shake");
		}
	}

	/// <summary>
	/// Tilts the object ±1° every 0.04s while the meter is full. Once FULL is false, the next call
	/// returns it to level.
	/// </summary>
	void shake()
	{
		animIndex +=1;
		print ("yoo");
		if(animIndex%2 ==0)
		{
			transform.eulerAngles = new Vector3(0f,0f, -1f);
		} else {
			transform.eulerAngles = new Vector3(0f,0f, 1f);
		}
		
		if(FULL)
		{
			Invoke("shake", 0.04f);
		} else {
			transform.eulerAngles = new Vector3(0,0,0);
			animIndex = 0;
		}

	}
	
	/// <summary>
	/// Four steps 0.05s apart set world x to 0.3, 0, 0.03 and then 0, and the fourth step resets
	/// the counter.
	/// </summary>
	void move()
	{
		animIndex +=1;
		print ("yo444o");

		switch(animIndex)
		{
		case 1:
			transform.position = new Vector3(0.3f, transform.position.y, transform.position.z);
			break;
		case 2:
			transform.position = new Vector3(0f, transform.position.y, transform.position.z);
			break;
		case 3:
			transform.position = new Vector3(0.03f, transform.position.y, transform.position.z);
			break;
		case 4:
			transform.position = new Vector3(0f, transform.position.y, transform.position.z);
			break;
		}

		if(animIndex<4)
		{
			Invoke("move", 0.05f);
		} else {
			animIndex=0;
		}
	}
	
}
