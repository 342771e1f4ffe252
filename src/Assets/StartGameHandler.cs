/*
 * Forwards a StartGame call to the GameManager instance.
 */
using UnityEngine;

public class StartGameHandler : MonoBehaviour
{
    public void StartGame()
    {
        GameManager.instance.StartGame();
    }
}
