using UnityEngine;

/// <summary>
/// Pool of the enemies, shots, stars, energy orbs and items. Free objects are inactive and parked
/// at y = 8; released stars, orbs and items rise and go back to the pool above the screen.
/// </summary>
public class poolScript : MonoBehaviour {
	public GameObject[] enemies;
	public GameObject[] shotsOne;
	public GameObject[] shotsTwo;
	public GameObject[] stars;
	public GameObject[] energies;
	public GameObject[] items;

	public int itemRound;

	private string[] specials = {"bubble","clock","magnet"};
	private GameObject trackPlayer;
	private playerScript pS;

	void Start () {
		trackPlayer = GameObject.FindGameObjectWithTag("Player");
		pS = trackPlayer.GetComponent<playerScript>();
	}

	GameObject freeOne(GameObject[] pool){
		foreach(GameObject g in pool){
			if(!g.activeSelf){
				return g;
			}
		}
		return null;
	}

	GameObject releaseAt(GameObject g, Vector3 pos){
		if(g!=null){
			g.transform.position = pos;
			g.SetActive(true);
		}
		return g;
	}

	Vector3 bottomPos(){
		return new Vector3(Random.Range(-2.5f,2.5f),-5.4f,0f);
	}

	public void enemyRelease(Vector3 pos, bool isZoned, bool isZonedRight, bool isMid, int model){
		GameObject e = releaseAt(freeOne(enemies),pos);
		if(e==null){return;}
		enemyScript eS = e.GetComponent<enemyScript>();
		eS.enemyConfig(isZoned,isZonedRight,isMid,model);
		eS.conjureMe();
	}

	public void shotOneRelease(Vector3 pos){
		GameObject s = freeOne(shotsOne);
		if(s==null){return;}
		s.transform.position = pos;
		s.GetComponent<bulletsAndRayScript>().enableShotOne();
	}

	public void shotTwoRelease(Vector3 pos, int side){
		GameObject s = freeOne(shotsTwo);
		if(s==null){return;}
		s.transform.position = pos;
		s.GetComponent<bulletsAndRayScript>().enableShotTwo(side);
	}

	public void starRelease(Vector3 pos){
		releaseAt(freeOne(stars),pos);
	}

	public void energyRelease(){
		releaseAt(freeOne(energies),bottomPos());
	}

	/// <summary>
	/// A special release brings the bubble, clock and magnet in turn; a plain one a star.
	/// </summary>
	public void itemRelease(bool special){
		if(special){
			itemByName(specials[itemRound%specials.Length],bottomPos());
			itemRound++;
		}else{
			starRelease(bottomPos());
		}
	}

	/// <summary>
	/// 10 is the life item, 11 the bubble.
	/// </summary>
	public void itemSpecificRelease(int id, Vector3 pos){
		if(id==10){
			itemByName("life",pos);
		}else if(id==11){
			itemByName("bubble",pos);
		}
	}

	void itemByName(string itemName, Vector3 pos){
		foreach(GameObject g in items){
			if(g.name==itemName && !g.activeSelf){
				releaseAt(g,pos);
			}
		}
	}

	void Update () {
		if(pS.paused){return;}
		rise(stars,pS.magnetized);
		rise(energies,false);
		rise(items,false);
	}

	void rise(GameObject[] pool, bool drawn){
		foreach(GameObject g in pool){
			if(!g.activeSelf){continue;}
			Vector3 p = g.transform.position;
			float x = p.x;
			if(drawn){
				float gap = trackPlayer.transform.position.x-x;
				x += (gap>0.05f)?0.05f:(gap<-0.05f)?-0.05f:gap;
			}
			g.transform.position = new Vector3(x,p.y+0.03f*pS.UniversalSpeed,p.z);
			if(g.transform.position.y>5.5f){
				g.SetActive(false);
				g.transform.position = new Vector3(0f,8f,0f);
			}
		}
	}
}
