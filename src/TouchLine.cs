using UnityEngine;

public class TouchLine : MonoBehaviour
{
    private LineRenderer liner;
    // Start is called before the first frame update
    void Start()
    {
        liner = GetComponent<LineRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // Point 1 of the line follows this object every frame; point 0 is left as set.
        liner.SetPosition(1, transform.position);
    }
}
