using UnityEngine;

/// <summary>
/// The boss warning sign: blinks every 0.25 s for about 2.9 s, then hides.
/// </summary>
public class warningScript : MonoBehaviour {
	private int blinkIndex;

	public void warn(){
		blinkIndex=0;
		blink();
	}

	void blink(){
		SpriteRenderer sign = GetComponent<SpriteRenderer>();
		if(blinkIndex*0.25f>=2.9f){
			sign.enabled=false;
			return;
		}
		sign.enabled=(blinkIndex%2==0);
		blinkIndex++;
		Invoke("blink",0.25f);
	}
}
