using UnityEngine;

public class InvertedEdges : MonoBehaviour
{
    public int NumEdges;
    public float Radius;
    public int low;
    public int high;
    // Start is called before the first frame update
    void Start()
    {
        // Get the edge collider attached to this object.
        EdgeCollider2D edge = GetComponent<EdgeCollider2D>();

        // Points from index low to high inclusive, so low=0 and high=4 gives 5 points.
        Vector2[] newPoints = new Vector2[1+high-low];
        for (int a = low; a <= high; a++)
        {
            // Each step is one NumEdges-th of a full circle, for example 90 degrees when NumEdges
            // is 4.
            float angle = 2 * Mathf.PI * a / NumEdges;
            float xPos = Radius * Mathf.Cos(angle);
            float yPos = Radius * Mathf.Sin(angle);
            
            newPoints[a - low] = new Vector2(xPos, yPos);
        }
        
        edge.points = newPoints;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
    }
}
