/*
 * Moves an enemy back and forth along the targets path until it is clicked. After that, its death
 * follows the player's animator states: the aim shows while the player is idle or taking off, the
 * die animation plays when the player fights, and the body shatters when the player is in circle.
 * Update runs that sync each frame, and FixedUpdate runs movement and the soul timer. OnMouseDown
 * passes the click to PlayerControl, whose check decides whether readyToDie is set. Once the body
 * shatters, the pieces get random force and torque, and after soulDelayToShow seconds the souls
 * are pushed out in random directions.
 */
using UnityEngine;

public class BatControl : MonoBehaviour
{
    #region " Sprite "

    public Animator myAni;

    public Animator aimAni;

    public GameObject[] breakObj;

    public GameObject breakParent;

    public GameObject particleBlood;

    #endregion

    #region " Force "

    public float breakForceMax;
    public float breakForceMin;

    public float breakTorqueMax;
    public float breakTorqueMin;

    #endregion

    #region " Object "

    public GameObject body;
    public GameObject aim;

    #endregion

    #region " Move "
    public Transform[] targets;
    /// <summary>
    /// Index of the current target, running up to the last entry and back down to 0.
    /// </summary>
    private int index;
    #endregion

    #region " Soul "
    public GameObject soulParent;
    public GameObject[] souls;
    public float soulForce;
    public float soulDelayToShow;
    private float soulDelayTimer;
    private bool enableFromBreakBodyToShowTheSoul;
    #endregion

    #region " Die "
    /// <summary>
    /// Set from PlayerControl's check on click, and cleared once the body has shattered, which ends
    /// the sync.
    /// </summary>
    private bool readyToDie;
    #endregion

    #region " move "
    /// <summary>
    /// Turned off for good the first time readyToDie is seen, which stops Move.
    /// </summary>
    private bool moveEnable = true;
    public float moveSpeed = 1.5f;
    bool moveleft = true;
    /// <summary>
    /// Distance under which the current target counts as reached.
    /// </summary>
    float moveDisMin = 0.5f;

    #endregion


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
        // BeginGoTarget runs before CheckBeginGoTarget, and the check's result for this position
        // decides whether this bat starts dying.
        PlayerControl.instance.BeginGoTarget(this.transform.position);
        readyToDie = PlayerControl.instance.CheckBeginGoTarget(this.transform.position);
    }

    void DongBoVoiPlayer()
    {
        if (!readyToDie)
        {
            return;
        }

        moveEnable = false;

        if (PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("idle") ||
            PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("takeOff"))
        {
            // The aim is not shown again once the die animation is playing.
            if (!myAni.GetCurrentAnimatorStateInfo(0).IsName("die"))
            {
                aim.SetActive(true);
            }
        }

        // The die state check keeps the animation from restarting every frame while the player
        // stays in fight.
        if(PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("fight") &&
            !myAni.GetCurrentAnimatorStateInfo(0).IsName("die"))
        {
            aim.SetActive(false);
            myAni.Play("die");
        }

        //bat tat ca cac object khi player o giua
        if (PlayerControl.instance.myAni.GetCurrentAnimatorStateInfo(0).IsName("circle"))
        {
            // Shattering waits until the player is in circle and this bat's die animation is
            // playing, and happens once. The object is destroyed 5 seconds later.
            if (myAni.GetCurrentAnimatorStateInfo(0).IsName("die"))
            {              
                // The bat's own sound component is turned off before the explosion sound plays.
                SoundEffect.instance.Bat.enabled = false;
                SoundManager.instance.soundDemonExplore();
                BreakBody();
                particleBlood.SetActive(true);
                // readyToDie is cleared on the next line, so the shatter happens only once before
                // the object is destroyed.
                Destroy(this.gameObject, 5f);
                readyToDie = false;
            }
        }
    }

    //Vo object
    void BreakBody()
    {
        //Phan than the
        body.SetActive(false);

        //Phan vo the
        breakParent.SetActive(true);

        //Tin hieu de show soul
        enableFromBreakBodyToShowTheSoul = true;

        // Each piece gets a low gravity scale, a force of random size between breakForceMin and
        // breakForceMax along a random unit direction in the x-y plane, and a random torque.
        for (int i = 0; i < breakObj.Length; i++)
        {
            float breakForce = Random.Range(breakForceMin, breakForceMax);
           breakObj[i].GetComponent<Rigidbody2D>().gravityScale = 0.2f;
            Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
            breakObj[i].GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(dir) * breakForce, ForceMode2D.Force);
            breakObj[i].GetComponent<Rigidbody2D>().AddTorque(Random.Range(breakTorqueMin, breakTorqueMax), ForceMode2D.Force);    
        }
    }

    //Move
    void Move()
    {
        if (!moveEnable) return;
        // On reaching a target the index steps toward the far end and turns at each end. With 4
        // targets it runs 1, 2, 3, 2, 1, 0, 1 and so on.
        if (Vector3.Distance(transform.position, targets[index].position) < moveDisMin)
        {
            if (moveleft)
            {
                index++;
                if (index >= targets.Length - 1)
                {
                    index = targets.Length - 1;
                    moveleft = false;
                }
            }
            else
            {
                index--;
                if (index <= 0)
                {
                    index = 0;
                    moveleft = true;
                }
            }
        }
        // Lerp covers a fraction moveSpeed times deltaTime of the remaining distance at each step,
        // so the bat slows as it nears the target.
        transform.position = Vector3.Lerp(transform.position, targets[index].position, moveSpeed * Time.deltaTime);        
    }

    //show the soul
    void showTheSoul()
    {
        soulParent.SetActive(true);
        for(int i=0; i<souls.Length; i++)
        {
            Vector3 dir = new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0);
            souls[i].GetComponent<Rigidbody2D>().AddForce(Vector3.Normalize(dir) * soulForce, ForceMode2D.Force);
        }
    }

    void FromBreakBodyToShowTheSoul()
    {
        if (!enableFromBreakBodyToShowTheSoul)
        {
            return;
        }

        // Time is added each fixed step only after the break. When it passes soulDelayToShow the
        // flag is cleared first, so the souls are shown once.
        soulDelayTimer += Time.deltaTime;

        if(soulDelayTimer > soulDelayToShow)
        {
            enableFromBreakBodyToShowTheSoul = false;
            showTheSoul();
        }
    }
}
