using UnityEngine;

public class Exit : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        // Quits while Return is held. Application.Quit does nothing inside the editor.
        if (Input.GetKey(KeyCode.Return))
        {
            Application.Quit();
        }
    }
}
