/*
 * Logs a message and quits the application when Kabum is called.
 */
using UnityEngine;

public class Autodestruccion : MonoBehaviour
{
    public void Kabum()
    {
        Debug.Log("Me Mueroooo");
        Application.Quit();
    }
}
