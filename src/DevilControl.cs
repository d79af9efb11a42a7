/*
 * Walks a demon back and forth, turning at "stop" triggers, and kills it in step with the player's
 * attack. A click asks PlayerControl to dash toward the demon and sets readyToDie only if
 * CheckBeginGoTarget accepts the same position. Each Update then reads the player's animator
 * state: idle or takeOff shows the aim marker, fight plays the demon's "die" state, and circle,
 * once "die" is playing, bursts the body. The burst starts a FixedUpdate timer that throws the
 * soul objects out after soulDelayToShow seconds.
 */
using UnityEngine;

public class DevilControl : MonoBehaviour
{

	/// <summary>
	/// Set false on the first frame of readyToDie and never set back, so a clicked demon stops for
	/// good.
	/// </summary>
	private bool moveEnable = true;
	public Animator myAni;
	public Animator aimAni;

	public GameObject[] breakObj;
	public GameObject breakParent;
	public GameObject particleBlood;
	public float breakForceMax;
	public float breakForceMin;
	public float breakTorqueMax;
	public float breakTorqueMin;
	public GameObject body;
	public GameObject aim;

	public float moveSpeed;
	/// <summary>
	/// Direction of travel; left is paired with a positive localScale.x and right with a negative
	/// one.
	/// </summary>
	private bool moveLeft = true;
	private bool moveChangeEnable = true;

	public GameObject soulParent;
	public GameObject[] souls;
	public float soulForce;
	public float soulDelayToShow;
	private float soulDelayTimer;
	private bool enableFromBreakBodyToShowTheSoul;
	/// <summary>
	/// Set when the demon is clicked. While true, the demon stops moving and reacts to the player's
	/// animation state. Cleared when it bursts, so it bursts once.
	/// </summary>
	private bool readyToDie;

	// Update is called once per frame
	void Update()
	{
		DongBoVoiPlayer();
	}

	void FixedUpdate()
	{
		Move();
		FromBreakBodyToShowTheSoul();
	}

	void OnMouseDown()
	{
		PlayerControl.instance.BeginGoTarget(transform.position);
		// CheckBeginGoTarget tests the same distance and animator conditions as BeginGoTarget, so
		// readyToDie is true exactly when the dash was accepted.
		readyToDie = PlayerControl.instance.CheckBeginGoTarget(transform.position);
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.tag == "stop"&&moveChangeEnable){
			// Each stop trigger reverses direction and mirrors the sprite to face the new way.
			moveLeft = !moveLeft;

			Vector3 scale = transform.localScale;
			if (moveLeft){
				scale.x = Mathf.Abs(scale.x);
			}else{
				scale.x = -Mathf.Abs(scale.x);
			}
			transform.localScale = scale;
		}
	}

	void OnTriggerExit2D(Collider2D other)
	{
		if (other.tag == "stop" && !moveChangeEnable)
		{
			moveChangeEnable = true;
		}
	}

	void DongBoVoiPlayer(){
		if(readyToDie){
			moveEnable = false;
			if ((PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("idle") || PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff"))
					&& !myAni.GetCurrentAnimatorStateInfo(0).IsName("die"))
			{
				aim.SetActive(true);
			}
			// The die-state check makes this run once: after "die" starts, the clip is not
			// restarted and the aim stays hidden.
			if(PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("fight") && !
			   myAni.GetCurrentAnimatorStateInfo(0).IsName("die")){
				aim.SetActive(false);
				myAni.Play("die");
			}

			if(PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("circle")){
				if(myAni.GetCurrentAnimatorStateInfo(0).IsName("die")){
					SoundEffect.instance.Monster.enabled = false;
					SoundManager.instance.soundDemonExplore();
					BreakBody();
					particleBlood.SetActive(true);
					Destroy(gameObject, 5);
					// Clearing readyToDie keeps the burst, sound and Destroy from repeating on
					// later frames; the object is removed 5 seconds later.
					readyToDie = false;
				}
			}
		}
	}

	void BreakBody(){
		body.SetActive(false);
		breakParent.SetActive(true);
		enableFromBreakBodyToShowTheSoul = true;
		for (int i = 0; i < breakObj.Length; i++)
		{
			// Each piece gets low gravity, an impulse of random size along a random unit
			// direction, and random spin; a zero random vector normalizes to zero and gives that
			// piece no push.
			float breakForce = Random.Range(breakForceMin, breakForceMax);
			breakObj[i].GetComponent<Rigidbody2D>().gravityScale = 0.2f;
			Vector3 dir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
			breakObj[i].GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(dir) * breakForce, ForceMode2D.Impulse);
			breakObj[i].GetComponent<Rigidbody2D>().AddTorque(Random.Range(breakTorqueMin, breakTorqueMax), ForceMode2D.Impulse);
		}
	}

	void Move(){
		if (!moveEnable)
		{
			return;
		}
		Vector3 toPos = transform.position;
		if (moveLeft)
		{
			toPos.x -= Time.deltaTime * moveSpeed;
		}else{
			toPos.x += Time.deltaTime * moveSpeed;
		}
		transform.position = toPos;
	}

	void showTheSoul(){
		soulParent.SetActive(true);
		for (int i = 0; i < souls.Length ; i++){
			Vector3 forceRan = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
			souls[i].GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(forceRan) * soulForce, ForceMode2D.Impulse);
		}
	}

	void FromBreakBodyToShowTheSoul(){
		if(!enableFromBreakBodyToShowTheSoul){
			return;
		}
		soulDelayTimer += Time.deltaTime;
		// Strictly greater, so even with soulDelayToShow 0 the souls appear on the first fixed
		// step after the burst, not during it.
		if(soulDelayTimer > soulDelayToShow){
			enableFromBreakBodyToShowTheSoul = false;
			showTheSoul();
		}
	}
}
