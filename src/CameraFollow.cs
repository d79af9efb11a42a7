/*
 * Keeps the camera at the offset from the target that it had at Start, easing toward that spot in
 * LateUpdate so it follows after the target's movement in that frame.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform target;
    public float cameraSpeed;

    //Offset
    private float offset;
    private float offsetx;

    // Use this for initialization
    void Start()
    {
        offset = target.position.y - transform.position.y;
        offsetx = target.position.x - transform.position.x;
    }

    private void LateUpdate()
    {
        Vector3 temp = transform.position;
        temp.y = target.position.y - offset;
        temp.x = target.position.x - offsetx;

        // Each frame closes the fraction deltaTime times cameraSpeed of the gap. For example, 0.02
        // × 5 closes 10%.
        Vector3 newPos = Vector3.Lerp(transform.position, temp, Time.deltaTime * cameraSpeed);
        transform.position = newPos;
    }
}
