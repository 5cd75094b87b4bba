using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickRestart : MonoBehaviour
{
    public Sprite up;
    public Sprite down;

    private SpriteRenderer graphic;

    /// <summary>
    /// When set, releasing the button quits the application instead of reloading the scene.
    /// </summary>
    public bool quitInstead;

    // Start is called before the first frame update
    void Start()
    {
        graphic = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown()
    {
        graphic.sprite = down;
    }

    /// <summary>
    /// The action fires on release, after the pressed sprite has been swapped back.
    /// </summary>
    private void OnMouseUp()
    {
        graphic.sprite = up;
        if (quitInstead)
        {
            Application.Quit();
        } else
        {
            SceneManager.LoadScene("SampleScene");
        }
    }
}
