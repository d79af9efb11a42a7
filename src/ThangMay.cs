/*
 * Eases bodyPos toward each target point in turn on each fixed step, wrapping from the last back
 * to the first.
 */
using UnityEngine;

public class ThangMay : MonoBehaviour {

	public Transform[] target;
	public Transform bodyPos;
	public float speed = 1.5f;

	int index;


	void FixedUpdate () {
		goToTarget();
	}

	void goToTarget(){
		if(bodyPos == null){
			return;
		}
		// The 0.1 threshold is needed because Lerp only approaches a point and never lands on it.
		if(Vector3.Distance(bodyPos.position, target[index].position) < 0.1f){
			if(index >= target.Length - 1){
				index = 0;
			}else{
				index++;
			}
		}

		bodyPos.position = Vector3.Lerp(bodyPos.position, target[index].position, speed * Time.deltaTime);
	}
}
