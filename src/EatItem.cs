/*
 * Scores the items that hit this mouth trigger and plays the eater's sounds. A "GoodItem" adds the
 * current multiplier and then raises it; anything else takes 2 points and resets the multiplier to
 * 1. A Cat bounces non-good items away by briefly making its collider solid, while every other hit
 * item is marked dead and destroyed.
 */
using UnityEngine;

public enum EaterType
{
    Dog,
    Boy,
    Cat
}

public class EatItem : MonoBehaviour
{
    public EaterType eater;
    public int score;
    public int multiplier;

    public AudioClip[] goodMeals;
    public AudioClip bleugh;
    // Start is called before the first frame update
    void Start()
    {
        score = 0;
        multiplier = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Reset()
    {
        GetComponent<EdgeCollider2D>().isTrigger = true;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "GoodItem")
        {
            score += multiplier;
            // The multiplier caps at 3: three good items in a row add 1+2+3=6, and a fourth adds 3
            // more.
            multiplier = Mathf.Min(multiplier + 1, 3);
            if (eater == EaterType.Boy)
            {
                AudioSource source = GetComponent<AudioSource>();
                source.clip = goodMeals[UnityEngine.Random.Range(0, goodMeals.Length)];
                if (!source.isPlaying)
                {
                    source.Play();
                }
            }
        } else
        {
            score -= 2;
            multiplier = 1;
            if (eater == EaterType.Boy)
            {
                AudioSource source = GetComponent<AudioSource>();
                source.clip = bleugh;
                if (!source.isPlaying)
                {
                    source.Play();
                }
            }
        }

        // With isTrigger off, the item collides physically and bounces instead of being eaten;
        // Reset turns the trigger back on 0.1 s later.
        if (eater == EaterType.Cat && other.tag != "GoodItem")
        {
            GetComponent<EdgeCollider2D>().isTrigger = false;
            Invoke("Reset", 0.1f);
        }
        else
        {
            // Marking the item dead keeps BumpSound silent during the 0.1 s before it is
            // destroyed.
            other.GetComponent<StartNoclip>().alreadyDead = true;
            Destroy(other.gameObject, 0.1f);
        }
    }
}
