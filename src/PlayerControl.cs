/*
 * Moves and animates the player and drives the dash attack that DevilControl keeps in step with.
 * Left and right input, from arrow keys or the public key methods, sets isRun and facing, and
 * FixedUpdate shifts the transform, more slowly in the air. BeginGoTarget arms a dash toward a
 * clicked point; GoTarget then reacts to the animator states takeOff, fight, circle and landing,
 * turning gravity off during the dash and restoring it with an upward impulse at circle. Touching
 * a layer 8 collider outside those attack states sets GameManager.isGameover and bursts the body.
 * Per-frame work stops once the game is over or complete.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {
	public static PlayerControl instance {get;set;}

	public Animator myAni;
	public Rigidbody2D myRigid;
	public Transform myBody;
	public float Speed;
	public bool isRun;
	/// <summary>
	/// Facing; written by the key methods and BeginGoTarget and applied by isRightUpdate through
	/// the sign of localScale.x.
	/// </summary>
	bool isRight = true;
	float distance;

	/// <summary>
	/// A click starts a dash only when the target is closer than this many units.
	/// </summary>
	public float GoTargetDisMin = 6;
	public float GoTargetSpeed = 10;
	public float GoTargetForceCircle = 100;
	public bool GoTargetEnable;
	Vector3 GoTargetPos;
	/// <summary>
	/// Set when the dash reaches its target and cleared after the single upward impulse in the
	/// circle state.
	/// </summary>
	bool GoTargetForceCircleEnable;

	//kiểm tra mặt đất
	public Transform[] groundPoints;
	public float groundRadius;
	public LayerMask whatIsGround;
	private bool isGrounded;
	public float jumpForce;
	public GameObject particleJump;


	public GameObject[] breakObj;
	public GameObject breakParent;
	public GameObject particleBlood;
	public GameObject body;
	public float breakForceMax;
	public float breakForceMin;
	public float breakTorqueMax;
	public float breakTorqueMin;

	void Awake()
	{
		instance = this;
	}
	// Use this for initialization
	void Start () {
		distance = -Camera.main.transform.position.z;
		
	}
	
	// Update is called once per frame
	void Update () {
		if(GameManager.instance.isGameover || GameManager.instance.isGameComplete){
			return;
		}

		isGrounded = CheckGrounded();
		jumpAnimation();
		Keyboard();
	}

	void FixedUpdate()
	{
		if (GameManager.instance.isGameover || GameManager.instance.isGameComplete)
		{
			// Zeroing velocity on each fixed step holds the body still after the game ends.
			myRigid.velocity = Vector3.zero;
			return;
		}
		move();
		GoTarget();

	}

	void OnCollisionEnter2D(Collision2D col)
	{
		//hit
		if (col.gameObject.layer == 8)
		{
			// A layer 8 collision during fight, takeOff or circle does not end the game.
			if (!myAni.GetCurrentAnimatorStateInfo(0).IsName("fight"))
			{
				if (!myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff"))
				{
					if (!myAni.GetCurrentAnimatorStateInfo(0).IsName("circle"))
					{
						GameManager.instance.isGameover = true;
						if(col.gameObject.tag == "Saw"){
							SoundManager.instance.soundSaw();
							SoundManager.instance.soundDieFall();
						}else{
							SoundManager.instance.soundDieTouch();
							SoundManager.instance.soundDieFall();
						}

						BreakBody();
					}
				}
			}
		}

		//landing
		if (col.gameObject.layer == 9){
			particleJump.SetActive(true);
		}
	}

	void OnTriggerEnter2D(Collider2D other)
	{
		if(other.tag == "House"){
			print("go House");
			GameManager.instance.gameComplete();
		}
	}
	public void keyLeft(){
		if (GameManager.instance.isGameover || GameManager.instance.isGameComplete)
		{
			return;
		}
		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("fight") || myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff"))
		{
			return;
		}

		myAni.SetFloat("V", -1);
		isRun = true;
		isRight = false;
		isRightUpdate();
	}

	public void keyRight(){
		if (GameManager.instance.isGameover || GameManager.instance.isGameComplete)
		{
			return;
		}

		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("fight") ||myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff"))
		{
			return;
		}

		myAni.SetFloat("V", 1);
		isRun = true;
		isRight = true;
		isRightUpdate();
	}

	public void keyOff(){
		myAni.SetFloat("V", 0);
		isRun = false;
	}

	public void keyJump(){
		if (GameManager.instance.isGameover || GameManager.instance.isGameComplete)
		{
			return;
		}

		// Jumps only from the ground in idle or run, setting vertical speed to jumpForce and
		// horizontal velocity to 0.
		if (isGrounded && (myAni.GetCurrentAnimatorStateInfo(0).IsName("idle") || myAni.GetCurrentAnimatorStateInfo(0).IsName("run"))){
			myRigid.velocity = new Vector3(0, jumpForce, 0);
			myAni.Play("takeOff2");
			SoundManager.instance.soundJump();
			particleJump.SetActive(false);
		}
	}


	void isRightUpdate()
	{
		if (isRight)
		{
			Vector3 scale = transform.localScale;
			scale.x = Mathf.Abs(scale.x);
			transform.localScale = scale;
		}else{
			Vector3 scale = transform.localScale;
			scale.x = -Mathf.Abs(scale.x);
			transform.localScale = scale;
		}
	}

	void Keyboard()
	{
		// The else-if chain acts on at most one key event per frame, so a press and a release in
		// the same frame only act on the press.
		if (Input.GetKeyDown(KeyCode.LeftArrow)){
			keyLeft();
		}else if (Input.GetKeyDown(KeyCode.RightArrow)){
			keyRight();
		}else if (Input.GetKeyDown(KeyCode.Space)){
			keyJump();
		}else if (Input.GetKeyUp(KeyCode.LeftArrow) || Input.GetKeyUp(KeyCode.RightArrow)){
			keyOff();
		}
	}

	void jumpAnimation()
	{

		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff2")){
			// Switches to circle2 once upward speed falls to 5 or less.
			if (myRigid.velocity.y <= 5){
				myAni.Play("circle2");
				myAni.SetBool("isLand", isGrounded);
			}
		}

		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("landing2")){
			myAni.SetBool("isLand", isGrounded);
			if (!isGrounded){
				Vector3 to = myRigid.velocity;
				// Adds extra downward speed while airborne in landing2: with jumpForce 10 and a
				// 0.02 s frame, vertical speed drops by 1 more each frame.
				to.y -= Time.deltaTime * jumpForce * jumpForce * 0.5f;
			 	myRigid.velocity = to;
			}
		}
	}

	void move()
	{
		if (!isRun)
		{
			return;
		}
		if (isRight){
			Vector3 toPos = transform.position;
			if (isGrounded){
				toPos.x += Time.deltaTime * Speed;
			}else{
				// In the air the horizontal speed is 70 percent: Speed 5 moves 3.5 units per
				// second.
				toPos.x += Time.deltaTime * Speed * 0.7f;
			}
			transform.position = toPos;
		}else{ 
			Vector3 toPos = transform.position;
			if (isGrounded){
				toPos.x -= Time.deltaTime * Speed;
			}else{
				toPos.x -= Time.deltaTime * Speed * 0.7f;
			}
			transform.position = toPos;
		}
	}


	bool CheckGrounded()
	{
		// Only a falling or resting body can count as grounded, so the rising part of a jump never
		// reads as ground.
		if (myRigid.velocity.y <= 0)
		{
			foreach (Transform point in groundPoints)
			{

				Collider2D[] colliders = Physics2D.OverlapCircleAll(point.position, groundRadius, whatIsGround.value);
				for (int i = 0; i < colliders.Length; i++)
				{
					// Skips the player's own collider if it is in whatIsGround.
					if (colliders[i].gameObject != gameObject)
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public void BeginGoTarget(Vector3 _pos){
		// The distance and animator checks match CheckBeginGoTarget; this method also turns the
		// player to face the target.
		if(Vector3.Distance(transform.position, _pos) < GoTargetDisMin){
			if(!myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff")){
				if(!myAni.GetCurrentAnimatorStateInfo(0).IsName("fight")){
					GoTargetEnable = true;
					GoTargetPos = _pos;
					myAni.SetBool("isFight", false);
					myRigid.gravityScale = 1;

					if(transform.position.x > _pos.x){
						isRight = false;
					}else{
						isRight = true;
					}
					isRightUpdate();
				}
			}

		}
	}

	public bool CheckBeginGoTarget(Vector3 _pos)
	{
		if (Vector3.Distance(transform.position, _pos) < GoTargetDisMin)
		{
			if (!myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff"))
			{
				if (!myAni.GetCurrentAnimatorStateInfo(0).IsName("fight"))
				{
					return true;
				}
			}
		}
		return false;
	}

	void GoTarget(){
		if(GoTargetEnable){
			myAni.Play("takeOff");
			myAni.SetBool("isLand", false);

			// While the dash runs, collisions between layer 11 and layers 8, 0 and 9 are disabled
			// for the whole physics scene; the circle branch turns them back on.
			Physics2D.IgnoreLayerCollision(8, 11, true);
			Physics2D.IgnoreLayerCollision(11, 0, true);
			Physics2D.IgnoreLayerCollision(11, 9, true);

			// Clearing the flag means takeOff is played only on the first fixed step after the
			// click.
			GoTargetEnable = false;
		}

		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff")){
			myRigid.gravityScale = 0;
			// Lerp covers a fixed share of the remaining gap: with GoTargetSpeed 10 and a 0.02 s
			// step that is 20 percent, so a 5 unit gap goes 4, 3.2, 2.56, 2.05, then snaps once
			// below 2.
			transform.position = Vector3.Lerp(transform.position, GoTargetPos, GoTargetSpeed * Time.deltaTime);
			if(Vector3.Distance(transform.position, GoTargetPos) < 2){
				transform.position = GoTargetPos;
			}
		}
			
		// This first fires on the step the snap above lands the player exactly on GoTargetPos.
		if(Vector3.Distance(transform.position, GoTargetPos) < 0.3f){
			if (myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff")){
				myAni.SetBool("isFight", true);
				GoTargetForceCircleEnable = true;
				myAni.SetBool("isLand", false);
				SoundManager.instance.soundKnife();
			}
		}

		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("fight")){
			myRigid.gravityScale = 0;
			Vector3 velocity = myRigid.velocity;
			velocity.y = 0;
			myRigid.velocity = velocity;
		}

		// GoTargetForceCircleEnable makes this run once per dash, even though circle lasts several
		// frames.
		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("circle")&&GoTargetForceCircleEnable){

			Physics2D.IgnoreLayerCollision(8, 11, false);
			Physics2D.IgnoreLayerCollision(11, 0, false);
			Physics2D.IgnoreLayerCollision(11, 9, false);

			myAni.SetBool("isFight", false);
			myRigid.gravityScale = 1;
			GoTargetForceCircleEnable = false;
			myRigid.AddForce(Vector3.up * GoTargetForceCircle, ForceMode2D.Impulse);
		}

		if (myAni.GetCurrentAnimatorStateInfo(0).IsName("landing")){
			myAni.SetBool("isLand", isGrounded);
			myAni.SetBool("isFight", false);


		}
	}


	void BreakBody(){
		particleBlood.SetActive(true);
		body.SetActive(false);
		myRigid.gravityScale = 0;
		breakParent.SetActive(true);
		// Same scatter as the demon's burst: low gravity, a random-direction impulse and random
		// spin for each piece.
		for (int i = 0; i < breakObj.Length; i++)
		{
			float breakForce = Random.Range(breakForceMin, breakForceMax);

			breakObj[i].GetComponent<Rigidbody2D>().gravityScale = 0.2f;
			Vector3 dir = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
			breakObj[i].GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(dir) * breakForce, ForceMode2D.Impulse);
			breakObj[i].GetComponent<Rigidbody2D>().AddTorque(Random.Range(breakTorqueMin, breakTorqueMax), ForceMode2D.Impulse);
		}
	}
}
