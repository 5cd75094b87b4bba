/*
 * While the mouse is held, turns this object about z toward the pointer at a limited speed. Any
 * step that would leave the z angle outside 210–330 degrees is undone.
 */
using UnityEngine;

public class PlayerControlledMovement : MonoBehaviour
{
    private Vector3 fromPoint;
    private Vector3 nextPoint;
    public float speed;
    private LineRenderer touchLiner;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        fromPoint = Vector3.up;
        if (Input.GetMouseButtonDown(0))
        {
            nextPoint = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            nextPoint.z = 0;
        }

        if (Input.GetMouseButton(0))
        {
            // The previous frame's target is the start point, so the angle below is only this
            // frame's step.
            fromPoint = nextPoint;
            Vector3 touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            touchPosition.z = 0;
            // Speed is in degrees per second, converted to radians. For example, speed 90 at 1/60
            // s allows at most 1.5 degrees per frame.
            nextPoint = Vector3.RotateTowards(fromPoint, touchPosition, Time.deltaTime * speed * Mathf.PI/180, 0);
            float angle = Vector3.SignedAngle(fromPoint, nextPoint, Vector3.forward);
            transform.Rotate(Vector3.forward, angle);

            if (transform.rotation.eulerAngles.z < 210 || transform.rotation.eulerAngles.z > 330)
            {
                // Undoing the turn and restoring nextPoint keeps the object at the edge of the
                // allowed range.
                transform.Rotate(Vector3.forward, -angle);
                nextPoint = fromPoint;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
        }
    }
}
