/*
 * Logs a message and asks Unity to close the application.
 */
using UnityEngine;

public class Quit : MonoBehaviour
{
    public void QuitNow()
    {
        print("Quit!");
        Application.Quit();
    }
}
