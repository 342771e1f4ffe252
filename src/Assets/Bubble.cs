/*
 * One on-screen word bubble that removes itself when a typed word matches its text, unregistering
 * from the spawner's event and list before its GameObject is destroyed.
 */
using TMPro;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public TextMeshProUGUI bubbleText;
    

    public void SetText(string newText)
    {
        bubbleText.text = newText;
    }

    public void TryDestroy(string destroyText)
    {
        // Comparison ignores case, so "Rain" matches "rain".
        if (bubbleText.text.ToLower() == destroyText.ToLower())
        {
            BubbleSpawner.instance.DestroyBubbles.RemoveListener(TryDestroy);
            BubbleSpawner.instance.RemoveBubbleFromList(this);
            Destroy(gameObject);
        }
    }

    public void ForceDestroy()
    {
        Debug.Log("Destruyendo Burbuja");
        BubbleSpawner.instance.DestroyBubbles.RemoveListener(TryDestroy);
        BubbleSpawner.instance.RemoveBubbleFromList(this);
        Destroy(gameObject);
        
    }
}
