/*
 * Spawns items from this object's position at a shrinking interval, about 80% good and 20% bad.
 * Each item is thrown back toward the world origin. When the interval gets short enough, spawning
 * stops and the intermission's end checks begin.
 */
using UnityEngine;

public class SpawnItems : MonoBehaviour
{
    public Rigidbody2D itemGood;
    public Rigidbody2D itemBad;
    public Sprite[] GoodSprites;
    public Sprite[] BadSprites;
    public float timePeriod;
    public float timeLow;
    public GameObject RestartObject;

    private float time;
    // Start is called before the first frame update
    void Start()
    {
        // Starting at 2 means the first spawn comes 2 s sooner than a full period would.
        time = 2f;
    }

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time > timePeriod)
        {
            time -= timePeriod;
            // Each spawn moves the period 10% toward timeLow. With period 2 and timeLow 0, it goes
            // 2, 1.8, 1.62, and so on.
            timePeriod = 0.9f*timePeriod + 0.1f*timeLow;  // Become faster over time
            if (timePeriod < 0.6f)
            {
                // The huge period effectively ends spawning, though this last item is still
                // created.
                timePeriod = 10000000;
                RestartObject.GetComponent<IntermissionController>().RunEndChecks();
            }
            
            Rigidbody2D item;
            if (Random.value < 0.8f) {
                item = Instantiate(itemGood);
            } else {
                item = Instantiate(itemBad);
            } 
            
            item.transform.Rotate(Vector3.forward, 360*Random.value);
            // The velocity points from the spawner toward the origin, with a random spread of ±35
            // degrees. Its speed equals the spawner's distance from the origin.
            item.velocity = Quaternion.AngleAxis(70*Random.value - 35, Vector3.forward) * transform.position * -1;
            item.angularVelocity = Random.value*360-180;
            item.transform.position = transform.position;
        }
    }
}
