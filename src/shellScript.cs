using UnityEngine;

/// <summary>
/// The ship's shell: the hits the ship takes before it loses a life.
/// </summary>
public class shellScript : MonoBehaviour {
	public int health;
}
