/*
 * Runs the round's timing. It shows the "ready" object for 1.5 s. The end sequence starts after 60
 * s, or sooner once the spawner calls RunEndChecks and at most one good item remains. That
 * sequence removes the chairs, then 2.1 s later clears all items and shows the restart object.
 */
using UnityEngine;

public class IntermissionController : MonoBehaviour
{
    private bool checkEnd;
    private bool checkRestart;
    public GameObject restart;
    public GameObject ready;
    // Start is called before the first frame update
    void Start()
    {
        checkEnd = false;
        checkRestart = false;
        ready.SetActive(true);
        restart.SetActive(false);
        Invoke("Go", 1.5f);
        Invoke("EarlyChecks", 60);
    }

    private void Go()
    {
        ready.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (checkEnd && GameObject.FindGameObjectsWithTag("GoodItem").Length <= 1)
        {
            // Clearing the flag stops Update from starting the end sequence again on later frames.
            checkEnd = false;
            EarlyChecks();
        }
    }

    public void RunEndChecks()
    {
        checkEnd = true;
    }

    private void ReadyRestart()
    {
        checkRestart = true;
        
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("GoodItem"))
        {
            Destroy(item);
        }
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("BadItem"))
        {
            Destroy(item);
        }
        ready.SetActive(false);
        restart.SetActive(true);
    }

    private void EarlyChecks()
    {
        
        foreach (GameObject item in GameObject.FindGameObjectsWithTag("Chair"))
        {
            // Each chair gets a random delay under 1 s, so all of them are gone before
            // ReadyRestart runs 2.1 s later.
            Destroy(item, UnityEngine.Random.value);
        }
        Invoke("ReadyRestart", 2.1f);
    }
}
