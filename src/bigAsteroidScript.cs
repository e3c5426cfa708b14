using UnityEngine;

/// <summary>
/// On its first bullet hit it marks itself dead and turns off its collider, so later hits do
/// nothing.
/// </summary>
public class bigAsteroidScript : MonoBehaviour {
    public bool dead;
    public bool killALL;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    void OnTriggerEnter2D(Collider2D col)
    {
        if ((col.CompareTag("bullet")) && (!dead))
        {
            GetComponent<CircleCollider2D>().enabled = false;
            dead = true;
        }
    }
}
