/*
 * Opens the address held in the url field when OpenUrl is called, for example from a button.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public string url;

    public void OpenUrl()
    {
        Application.OpenURL(url);
    }
}
