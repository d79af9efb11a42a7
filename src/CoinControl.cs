/*
 * Pulls a collectible toward the object tagged Player once it is within disToFollow. When it
 * touches the player, it adds souls through GameManager and destroys itself.
 */
using UnityEngine;

public class CoinControl : MonoBehaviour
{
    private Transform target;

    public float disToFollow;

    public float speedToFollow;
    // Use this for initialization
    void Start ()
    {
        // The player is looked up once, so an object tagged Player must exist when Start runs.
        target = GameObject.FindWithTag("Player").transform;
	}
	
    void FixedUpdate()
    {
        followTarget();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if(other.tag == "Player")
        {
            GameManager.instance.addSouls();
            Destroy(transform.gameObject);
        }
    }

    private void followTarget()
    {
        float distance = Vector3.Distance(target.position, this.transform.position);
        if(distance <= disToFollow)
            this.transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * speedToFollow);
    }
}
