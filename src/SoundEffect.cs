/*
 * Turns audio sources on and off by proximity: each starts disabled, a trigger entering with tag
 * Saw, Elevator, Devil or Bat enables the matching source, and leaving disables it. Walk is
 * enabled exactly while the player's animator is in run.
 */
using UnityEngine;

public class SoundEffect : MonoBehaviour {

	public static SoundEffect instance { get;set; }
	public AudioSource Saw;
	public AudioSource Elevator;
	public AudioSource Monster;
	public AudioSource Bat;
	public AudioSource Walk;
	public Animator playerAni;

	void Awake()
	{
		instance = this;
	}

	// Use this for initialization

	void Start () {
		Saw.enabled = false;
		Elevator.enabled = false;
		Monster.enabled = false;
		Bat.enabled = false;
		Walk.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(playerAni.GetCurrentAnimatorStateInfo(0).IsName("run")){
			Walk.enabled = true;
		}else{
			Walk.enabled = false;
		}
			
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		// Other tags are ignored; with two overlapping objects of one tag, the source switches off
		// as soon as either leaves.
		switch (other.tag)
		{
			case "Saw":
				Saw.enabled = true;
				break;
			case "Elevator":
				Elevator.enabled = true;
				break;
			case "Devil":
				Monster.enabled = true;
				break;
			case "Bat":
				Bat.enabled = true;
				break;

			default:
				break;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		switch (other.tag)
		{
			case "Saw":
				Saw.enabled = false;
				break;
			case "Elevator":
				Elevator.enabled = false;
				break;
			case "Devil":
				Monster.enabled = false;
				break;
			case "Bat":
				Bat.enabled = false;
				break;

			default:
				break;
		}
	}
}
