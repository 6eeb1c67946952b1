using UnityEngine;
using UnityEngine.UI;

public class VersionText : MonoBehaviour
{
    private void OnEnable()
    {
        // Set on every enable. If GameManager does not exist yet, the text is left as it is.
        if (GameManager.instance != null)
        {
            gameObject.GetComponent<Text>().text = "© 2010 - 2018. All rights reserved. Ver. " + GameManager.instance.version;
        }
    }

    private void Update()
    {

    }
}
