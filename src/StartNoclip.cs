using UnityEngine;

public class StartNoclip : MonoBehaviour
{
    public bool alreadyDead;
    // Start is called before the first frame update
    void Start()
    {
        alreadyDead = false;
        // The collider starts off for 0.5 s so a new item cannot touch anything near where it
        // spawns.
        GetComponent<CircleCollider2D>().enabled = false;
        Invoke("ClipOn", 0.5f);
    }

    private void ClipOn()
    {
        GetComponent<CircleCollider2D>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
