/*
 * Orbits the camera around target at a fixed distance, turning it by the touch or mouse axes each
 * LateUpdate and keeping the pitch between yMinLimit and yMaxLimit.
 */
using UnityEngine;

public class RCCCameraOrbit : MonoBehaviour
{

    public Transform target;



    public float distance = 10.0f;

    public float xSpeed = 250.0f;
    public float ySpeed = 120.0f;

    public float yMinLimit = -20f;
    public float yMaxLimit = 80f;

    private float x = 0.0f;
    private float y = 0.0f;

    float xAxis;
    float yAxis;
    float x1;
    float y1;

    bool once;
    bool once2;
    // Use this for initialization
    void Start()
    {
        // Start runs after the first OnEnable, so this clears once and the zero start applies only
        // to later re-enables.
        once = false;
        once2 = false;

        Vector3 angles = transform.eulerAngles;
        x = angles.y;
        y = angles.x;

        if (GetComponent<Rigidbody>())
        {
            GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

	void OnEnable()
	{
		// once marks the first frame after enabling, when the smoothed axes restart from zero
		// instead of their old values.
		once = true;

		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;
		if (GetComponent<Rigidbody>())
		{
			GetComponent<Rigidbody>().freezeRotation = true;
		}
	}

    void LateUpdate()
    {
        if (target)
        {
            if (!once)
            {

                // Moves the smoothed axis at most 0.5 per frame toward the input, e.g. from 0 to 1.2
                // it goes 0.5, 1.0, 1.2.
                xAxis = Mathf.MoveTowards(xAxis, ControlFreak2.CF2Input.GetAxis("Mouse X"), 0.5f);
                yAxis = Mathf.MoveTowards(yAxis, ControlFreak2.CF2Input.GetAxis("Mouse Y"), 0.5f);


            }
            else
            {
                xAxis = 0;
                yAxis = 0;
                xAxis = Mathf.MoveTowards(xAxis, ControlFreak2.CF2Input.GetAxis("Mouse X"), 0.5f);
                yAxis = Mathf.MoveTowards(yAxis, ControlFreak2.CF2Input.GetAxis("Mouse Y"), 0.5f);

                once = false;

            }


            // The turn is axis × speed × 0.4 × deltaTime, e.g. axis 1, xSpeed 250 and deltaTime
            // 0.02 give 2 degrees this frame.
            x += xAxis * xSpeed * 0.02f * Time.deltaTime * 20f;
            y -= yAxis * ySpeed * 0.02f * Time.deltaTime * 20f;



            y = ClampAngle(y, yMinLimit, yMaxLimit);

            Quaternion rotation = Quaternion.Euler(y, x, 0);
            // Offsetting by distance straight back along the rotated forward axis puts the camera
            // behind target, facing it.
            Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

            transform.rotation = rotation;
            transform.position = position;
        }

    }

    static float ClampAngle(float angle, float min, float max)
    {
        // Wraps once by 360 before clamping, so the default limits keep the pitch within -20 to
        // 80.
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;

        return Mathf.Clamp(angle, min, max);
    }
}
