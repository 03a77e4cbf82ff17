using UnityEngine;

using UnityEngine.UI;

public class hiScoreDisp : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        // Rewritten every frame, so the label follows the best score.
        GetComponent<Text>().text = "" + MoneyDisp.maxTakeMoney;

    }
}
