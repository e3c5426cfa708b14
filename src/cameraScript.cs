using UnityEngine;

/// <summary>
/// An empty behaviour.
/// </summary>
public class cameraScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
