using UnityEngine;
using UnityEngine.UI;

public class ShowScore : MonoBehaviour
{
    public GameObject mouth;
    private Text message;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The Text component is looked up again on every frame.
        message = GetComponent<Text>();
        message.text = mouth.GetComponent<EatItem>().score.ToString();
    }
}
