using UnityEngine;

/// <summary>
/// Turns the object to the given z angle in degrees.
/// </summary>
public class centerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void angleIt(float angle)
    {
        transform.eulerAngles = new Vector3 (0f, 0f, angle);
    }
}
