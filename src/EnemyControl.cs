using UnityEngine;

public class EnemyControl : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// A click starts the player's dash if it is in range. Unlike DevilControl, this never marks
	/// itself to die.
	/// </summary>
	void OnMouseDown(){
		print(transform.position);
		PlayerControl.instance.BeginGoTarget(transform.position);
	}
}
