/*
 * Spins an object at a constant rate from its starting rotation, with a direction optionally
 * picked at random once.
 */
using UnityEngine;

public class clRotateOverTime : MonoBehaviour {
    public Vector3 rotationVector;
    public bool randomDirection;
    private Vector3 initialRotation;
    private float rotationDirection;
	// Use this for initialization
	void Start () {
        initialRotation = transform.eulerAngles;
        if(randomDirection) {
            rotationDirection = (Random.Range(0,2) == 0)? 1f : -1f;
        }
	}
	
	// Update is called once per frame
	void Update () {
        // Angles come from Time.time rather than summed frame steps. With a rotation vector of
        // (0,90,0), at 2 seconds the yaw is the initial value plus 180.
        if(randomDirection == false)
            transform.rotation = Quaternion.Euler(initialRotation + rotationVector * Time.time);
        else
            transform.rotation = Quaternion.Euler(initialRotation + rotationVector * Time.time * rotationDirection);
	}
}
