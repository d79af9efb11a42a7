/*
 * Keeps this object's x equal to the main camera's x on each fixed step, leaving y and z
 * unchanged.
 */
using UnityEngine;

public class folowCamera : MonoBehaviour {



	// Use this for initialization
	void Start () {
		
	}
	
	void FixedUpdate () {
		Vector3 toPos = transform.position;
		toPos.x = Camera.main.transform.position.x;
		transform.position = toPos;
	}
}
