using UnityEngine;

/// <summary>
/// The method is named onCollisionEnter with a lowercase o, so Unity never calls it.
/// </summary>
public class buttonScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void onCollisionEnter()
    {

    }
}
