using UnityEngine;

/// <summary>
/// Turns itself off when its particles finish, so it can be reused.
/// </summary>
public class burstScript : MonoBehaviour {

    ParticleSystem thisPS;

    // Use this for initialization
    void Start()
    {
        thisPS = GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update () {
		if (!thisPS.isPlaying)
        {
            this.gameObject.SetActive(false);
        }
	}

    public void cleanMe()
    {
        thisPS.Stop();
        thisPS.Clear();
        this.gameObject.SetActive(false);
    }
}
