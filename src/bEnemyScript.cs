using UnityEngine;

public class bEnemyScript : MonoBehaviour {

	public float lRot;
	public float cRot;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// These are quaternion z components, not angles in degrees.
		cRot = transform.rotation.z;
		lRot = transform.localRotation.z;

	}
}
