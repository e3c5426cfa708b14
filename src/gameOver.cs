using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game-over screen: the run's score, the best score and one of three pictures.
/// </summary>
public class gameOver : MonoBehaviour {
	public Text scoreRecent;
	public Text scoreBest;

	public void randoGO(){
		GetComponent<Animator>().SetInteger("rando",Random.Range(0,3));
	}
}
