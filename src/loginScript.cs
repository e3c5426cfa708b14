/*
 * Shows the Google object and keeps this object across scene loads.
 */
using UnityEngine;
using Soomla;

public class loginScript : MonoBehaviour {
	public GameObject Apple;
	public GameObject Google;

	void Start () {
		Google.SetActive(true);
		DontDestroyOnLoad(gameObject);
	}

}
