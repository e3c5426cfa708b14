using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop on the options and game-over screens: ships bought with stars and chosen, start stages
/// opened by play and chosen.
/// </summary>
public class storeScript : MonoBehaviour {
	public Text stars;
	public Text ship;
	public Text stage;
	public bgScript gameStage;

	private int[] ships = {1,2,3,4,11,12,13,14,99};
	private int[] stages = {1,3,6,9};
	private string[] stageKeys = {"um","tres","seis","nove"};
	private int shipIndex;
	private int stageIndex;
	private int price = 30;
	private playerScript pS;

	void Start () {
		pS = GameObject.FindGameObjectWithTag("Player").GetComponent<playerScript>();
	}

	bool owned(int id){
		return PlayerPrefs.GetInt("m"+id)==1;
	}

	bool open(int index){
		return PlayerPrefs.GetInt(stageKeys[index])==1;
	}

	public void changeOption(){
		shipIndex=(shipIndex+1)%ships.Length;
		callStore();
	}

	public void changeStageOption(){
		stageIndex=(stageIndex+1)%stages.Length;
		callStore();
	}

	/// <summary>
	/// From the game-over screen the ship in play changes at once, since a retry does not pass the
	/// title; from options it comes with the next start.
	/// </summary>
	public void selectShip(bool inOptions){
		int id = ships[shipIndex];
		if(!owned(id) && PlayerPrefs.GetInt("star")>=price){
			PlayerPrefs.SetInt("star",PlayerPrefs.GetInt("star")-price);
			PlayerPrefs.SetInt("m"+id,1);
		}
		if(owned(id)){
			PlayerPrefs.SetInt("model",id);
			if(!inOptions){
				pS.model=id;
			}
		}
		callStore();
		pS.economyTalks();
	}

	public void selectStage(){
		if(open(stageIndex)){
			PlayerPrefs.SetInt("stage",stages[stageIndex]);
			pS.levelFromStage();
			gameStage.buyStage();
		}
		callStore();
	}

	public void callStore(){
		int id = ships[shipIndex];
		stars.text = PlayerPrefs.GetInt("star").ToString();
		if(PlayerPrefs.GetInt("model")==id){
			ship.text = "ship "+id+" selected";
		}else if(owned(id)){
			ship.text = "ship "+id;
		}else{
			ship.text = "ship "+id+" "+price+" stars";
		}
		stage.text = "stage "+stages[stageIndex];
		if(!open(stageIndex)){
			stage.text += " locked";
		}else if(PlayerPrefs.GetInt("stage")==stages[stageIndex]){
			stage.text += " selected";
		}
	}
}
