using UnityEngine;

public class BumpSound : MonoBehaviour
{
    public AudioClip[] bumps;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // Bad items already eaten are skipped so a dying item makes no bump; every BadItem is
        // expected to carry a StartNoclip.
        if (col.collider.tag == "BadItem" && !col.collider.GetComponent<StartNoclip>().alreadyDead)
        {
            AudioSource audioSource = GetComponent<AudioSource>();
            // The int overload of Random.Range excludes the max, so any index in the array can be
            // picked.
            audioSource.clip = bumps[UnityEngine.Random.Range(0, bumps.Length)];
            audioSource.Play();
        }
    }
}
