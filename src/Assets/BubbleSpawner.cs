/*
 * Tracks the current verse's remaining keywords, bad words and live bubbles, and spawns bubble
 * objects at random points in the rectangle between two anchors. A typed keyword is removed from
 * its list and broadcast through DestroyBubbles, which every spawned bubble listens to; once no
 * keywords remain, spawning asks GameManager for the next verse.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BubbleSpawner : MonoBehaviour
{
    public static BubbleSpawner instance;
    public RectTransform spawnPos1, spawnPos2;
    
    public GameObject canvas;
    public GameObject bubblePf;
    
    public List<string> remainingKeywords;
    public List<string> remainingBadwords;
    public List<Bubble> remainingBubbles;
    
    public UnityEvent<string> DestroyBubbles;
    
    void Awake() => instance = this;

    /// <summary>
    /// Picks a random remaining keyword without removing it, so the same word can appear on several
    /// bubbles; an empty list instead advances the game.
    /// </summary>
    public void TrySpawnRemaining()
    {
        if (remainingKeywords.Count > 0)
            SpawnBubble(remainingKeywords[Random.Range(0, remainingKeywords.Count)]);
        else
        {
            Debug.Log("Todas las Keywords fueron escritas");
            GameManager.instance.PlayNextEstrofa();
        }
    }

    public void TrySpawnBadRemaining()
    {
        // Falls back to a keyword when no bad words remain, which may in turn advance the verse.
        if (remainingBadwords.Count > 0)
            SpawnBubble(remainingBadwords[Random.Range(0, remainingBadwords.Count)]);
        else
            TrySpawnRemaining();
    }
    
    public void SpawnBubble(string text)
    {
        // Nothing spawns while the enemy is singing or the game is off; PlaySongIndex clears
        // isEnemySinging before its first spawn calls.
        if (GameManager.instance.isEnemySinging || !GameManager.instance.isOn)
            return;
        Vector2 pos = new Vector2(Random.Range(spawnPos1.anchoredPosition.x, spawnPos2.anchoredPosition.x), Random.Range(spawnPos1.anchoredPosition.y, spawnPos2.anchoredPosition.y));
        var newBubble = Instantiate(bubblePf, Vector3.zero, Quaternion.identity, canvas.transform).GetComponent<Bubble>();
        newBubble.GetComponent<RectTransform>().anchoredPosition = pos;
        newBubble.SetText(text);
        remainingBubbles.Add(newBubble);
        DestroyBubbles.AddListener(newBubble.TryDestroy);
    }

    public bool TryRemoveRemainingKeyword(string word)
    {
        for (int j = 0; j < remainingKeywords.Count; j++)
        {
            if (word.ToLower() == remainingKeywords[j].ToLower())
            {
                remainingKeywords.Remove(remainingKeywords[j]);
                DestroyBubbles?.Invoke(word);
                return true;
            }
        }

        return false;
    }

    public void DestroyAllBubbles()
    {
        for (int i = remainingBubbles.Count - 1; i >= 0; i--)
        {
            remainingBubbles[i].ForceDestroy();
        }
    }

    public void RemoveBubbleFromList(Bubble bubbleToRemove)
    {
        for (int i = 0; i < remainingBubbles.Count; i++)
        {
            if(bubbleToRemove == remainingBubbles[i])
                remainingBubbles.Remove(bubbleToRemove);
        }
    }
}
