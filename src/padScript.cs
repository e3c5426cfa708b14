/*
 * Moves the player sideways from device tilt each frame. The acceleration x is scaled by
 * 1.5/fastSpeed and clamped to ±desacc, both chosen by ship model, then added to x within
 * ±lockValue. The same clamped value drives banking, flipping and the direction animator according
 * to the model checks at the end.
 */
using UnityEngine;

public class padScript : MonoBehaviour {
	
	public GameObject p; //PLAYER
	public int controlMode;
	public GameObject zShip;
	public Sprite t0;
	public Sprite t1;
	public SpriteRenderer tOuchS;
	
	public Color normal;
	public Color alphaded;
	
	public bool Rr;
	public bool Ll;
	
	private playerScript pS;
	public float fakeAccelX;
	
	void Start () {
		pS = p.GetComponent<playerScript>();
		if(PlayerPrefs.GetInt("lang")==0){
			tOuchS.sprite=t0;
		}else if(PlayerPrefs.GetInt("lang")==1||PlayerPrefs.GetInt("lang")==2){
			tOuchS.sprite=t1;
		}
		
		controlMode=PlayerPrefs.GetInt("controlMode");
	}
	
	/// <summary>
	/// Horizontal limit from the screen aspect: 3.5 at 0.75 or wider, 3.0 from 0.625, otherwise
	/// 2.5.
	/// </summary>
	float lockValue(){
		if(Camera.main.aspect>=0.750f){
			return 3.50f;
		}else if(Camera.main.aspect>=0.625f&&Camera.main.aspect<0.750f){
			Debug.Log("3:2");
			return 3.0f;
		}else{
			return 2.50f; 
		}
	}
	
	
	void Update () {
	if(pS.paused||pS.life==0){return;}
	float sens = 0;
	float desacc = 0.24f;
	float fastSpeed = 3.0f;
		if(pS.model==13){
			desacc=0.13f;
			fastSpeed = 3.72f;
		}else if(pS.model==99){
			desacc=0.28f;
			fastSpeed = 2.9f;
		}else if(pS.model==14){
			desacc=0.22f;
			fastSpeed = 3.1f;
		}
		
	// Example with the default model: a tilt of 0.6 gives 1.5*0.6/3 = 0.3, clamped to 0.24 units
	// per frame.
	sens = (1.5f*Input.acceleration.x/fastSpeed);

if(sens>desacc){
	sens=desacc;
}
if(sens<-1.00f*desacc){
	sens=-1.00f*desacc;
}

//SOFT TOUCH ///
	
	if(p.transform.position.x<=-1*(lockValue()-0.06f) && sens<0.0f){ }else{
	if(p.transform.position.x>=(lockValue()-0.06f) && sens>0.0f){ }else{
	
	// Movement stops within 0.06 of an edge when pushing outward; a step that overshoots is pulled
	// back to 0.01 inside the limit.
	float newX = p.transform.position.x + sens;
	//AUTOCOMPLETE 
	if(newX>lockValue()){
	newX=lockValue()-0.01f;
	}else if(newX<-1.00f*lockValue()){
	newX=-1.00f*(lockValue()-0.01f);
	}
	
	if(eulerModel()==true){
		int eulerMax = -80;
		// Models 1 to 3 bank against the tilt; for example, sens 0.24 gives -19.2 degrees.
		zShip.transform.eulerAngles = new Vector3(0,0,eulerMax*sens);
	}else{
		zShip.transform.eulerAngles = new Vector3(0,0,0);
	}
	
	p.transform.position = new Vector3(newX,p.transform.position.y,p.transform.position.z);
	}
	}
//SOFT TOUCH END
	
	
	//CONDICIONAL FLIPPPERS
	
	if(sens > 0){
		//RR
		if(smoke()==true){
		// The 0.01 threshold keeps very small tilts from switching the direction animation.
		if(sens>0.01f){pS.playerDirection.SetInteger("direction",1);}else{pS.playerDirection.SetInteger("direction",0);}
		}else{
		pS.playerDirection.SetInteger("direction",0);
		p.transform.localScale = new Vector3(1,1,1);
		}
		
		
		if(noFlip()==true){
		
		}else{
		p.transform.localScale = new Vector3(1,1,1);
		}
	}else{
	if(sens < 0){
		//LL
		if(smoke()==true){
		if(sens<-0.01f){pS.playerDirection.SetInteger("direction",2);}else{pS.playerDirection.SetInteger("direction",0);}
		}else{
		pS.playerDirection.SetInteger("direction",0);
		}
		if(noFlip()==true){
			
		}else{		
		p.transform.localScale = new Vector3(-1,1,1);
		}
	}else{ 
		//ZERO
		if(pS.playerDirection.GetInteger("direction")!=0){pS.playerDirection.SetInteger("direction",0);}
	}
	}
	
	
	 
	}
	
	bool eulerModel(){
		return pS.model==1||pS.model==2||pS.model==3;
	}
	
	bool smoke(){
		return pS.model==1||pS.model==2||pS.model==3;
	}
	
	bool noFlip(){
		return pS.model==1||pS.model==2||pS.model==3||pS.model==13||pS.model==4;
	}
}
