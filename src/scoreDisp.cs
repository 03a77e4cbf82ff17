using UnityEngine;

using UnityEngine.UI;

public class scoreDisp : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Rewritten every frame, so the label follows the current run's score.
        GetComponent<Text>().text = "" + MoneyDisp.takeMoneyOnePlay;

    }
}
