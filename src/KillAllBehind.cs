/*
 * Destroys every object whose collider enters this trigger.
 */
using UnityEngine;

public class KillAllBehind : MonoBehaviour {


	private void OnTriggerEnter2D(Collider2D other)
	{
		if (other.gameObject != null){
			Destroy(other.gameObject);
		}
	}
}
