// Stand-in for the NGUI widgets that the game's scripts use (UILabel, UIButtonMessage); NGUI is not rebuilt.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    // The host sends OnClick when the button is clicked; the button passes its function name on to its target.
    void OnClick()
    {
        target.SendMessage(functionName, gameObject);
    }
}
