using UnityEngine;
using UnityEngine.SceneManagement;

public class SpinToWin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Only reloads once the button is released and the rotation lies outside 240 to 300
        // degrees.
        if (!Input.GetMouseButton(0) && (transform.rotation.eulerAngles.z < 240 || transform.rotation.eulerAngles.z > 300))
        {
            SceneManager.LoadScene("SampleScene");  // Restart the game
        }
    }
}
