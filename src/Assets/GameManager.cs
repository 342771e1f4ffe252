/*
 * Runs the game loop: each verse's words are copied into the spawner, its lyric lines show 2.5
 * seconds apart while bubbles are blocked, then the input field opens and up to three bubbles
 * spawn. A submitted keyword pops its bubbles and may refill the board; when no keywords remain
 * the spawner calls PlayNextEstrofa, which loads the next verse or, after the last, clears
 * bubbles, switches music and raises onEndGame.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class GameManager : MonoBehaviour
{
    public static GameManager instance;

    public bool playOnStart;
    public bool isOn;
    public bool isEnemySinging;
    public int songIndex;
    public EnemyLyrics[] enemySong;
    public TMP_InputField textInput;
    public TextMeshProUGUI enemyText;
    public BubbleSpawner bubbleSpawner;

    public UnityEvent onEndGame;
    
    void Awake() => instance = this;

    void Start()
    {
        // StartGame runs before the input is hidden, so with playOnStart the field stays hidden
        // until the first verse's lines finish.
        if (playOnStart)
            StartGame();
        textInput.gameObject.SetActive(false);
        AudioManager.instance.PlayStartSound();
    }

    void Update()
    {
        SelectInput();
    }

    public void StartGame()
    {
        isOn = true;
        enemyText.transform.parent.gameObject.SetActive(true);
        AudioManager.instance.PlayMusicLoop();
        songIndex = 0;

        StartCoroutine(PlaySongIndex());
    }

    IEnumerator PlaySongIndex()
    {
        // The words are copied rather than shared, so removing typed keywords during play never
        // alters the asset.
        bubbleSpawner.remainingKeywords.Clear();
        for (int i = 0; i < enemySong[songIndex].keywords.Length; i++)
        {
            bubbleSpawner.remainingKeywords.Add(enemySong[songIndex].keywords[i]);
        }
        bubbleSpawner.remainingBadwords.Clear();
        for (int i = 0; i < enemySong[songIndex].badWords.Length; i++)
        {
            bubbleSpawner.remainingBadwords.Add(enemySong[songIndex].badWords[i]);
        }

        // While this flag is set SpawnBubble does nothing, so no bubbles appear during the lines;
        // with 4 lines the player waits 10 seconds.
        isEnemySinging = true;
        for (int i = 0; i < enemySong[songIndex].lyrics.Count; i++)
        {
            AudioManager.instance.PlayEnemyDialogues();
            enemyText.text = enemySong[songIndex].lyrics[i];
            yield return new WaitForSeconds(2.5f);
        }
        isEnemySinging = false;
        Debug.Log("Estrofa terminada, Jugador Responde");
        textInput.gameObject.SetActive(true);
        textInput.ActivateInputField();
        
        // Two keyword attempts then one bad-word attempt give up to three bubbles; if the verse
        // has no keywords, the first call already moves on to the next verse.
        bubbleSpawner.TrySpawnRemaining();
        bubbleSpawner.TrySpawnRemaining();
        bubbleSpawner.TrySpawnBadRemaining();
    }

    public void PlayNextEstrofa()
    {
        if (!isOn)
            return;
        songIndex++;
        // After the last verse EndGame sets isOn false before its first yield, so later calls
        // return early.
        if (songIndex < enemySong.Length)
        {
            textInput.gameObject.SetActive(false);
            StartCoroutine(PlaySongIndex());
            
        } else
        {
            Debug.Log("Se acabo la cancion");
            bubbleSpawner.DestroyAllBubbles();
            AudioManager.instance.StopMusicLoop();
            AudioManager.instance.PlayMusicEnd();
            StartCoroutine(EndGame());
        }
    }

    IEnumerator EndGame()
    {
        isOn = false;
        onEndGame?.Invoke();
        yield return new WaitForSeconds(3);
    }
    
    /// <summary>
    /// Plays a typing sound on each input change; the text itself is not used.
    /// </summary>
    public void PlayerInput(string input)
    {
        AudioManager.instance.PlayTypo();
    }
    public void PlayerSubmit(string input)
    {
        Debug.Log(input);
        SelectInput();
        
        textInput.text = "";
        textInput.ActivateInputField();

        // On a match the keyword is removed and the broadcast pops every bubble showing it before
        // the counts below are taken.
        if (bubbleSpawner.TryRemoveRemainingKeyword(input))
        {
            Debug.Log("Palabra borrada");
            if (bubbleSpawner.remainingBubbles.Count > 0)
            {
                Debug.Log("Quedan burbujas");
                // Counts bubbles still showing a remaining keyword or a bad word; if only one
                // bad-word bubble is left, goodBub is 0 and badBub is 1, so the board is cleared
                // and refilled.
                int goodBub = 0;
                for (int i = 0; i < bubbleSpawner.remainingKeywords.Count; i++)
                {
                    for (int j = 0; j < bubbleSpawner.remainingBubbles.Count; j++)
                    {
                        if (bubbleSpawner.remainingKeywords[i].ToLower() == bubbleSpawner.remainingBubbles[j].bubbleText.text.ToLower())
                            goodBub++;
                    }
                }
                int badBub = 0;
                for (int i = 0; i < bubbleSpawner.remainingBadwords.Count; i++)
                {
                    for (int j = 0; j < bubbleSpawner.remainingBubbles.Count; j++)
                    {
                        if (bubbleSpawner.remainingBadwords[i].ToLower() == bubbleSpawner.remainingBubbles[j].bubbleText.text.ToLower())
                            badBub++;
                    }
                }
                
                Debug.Log("Burbujas: " + bubbleSpawner.remainingBubbles);
                Debug.Log("Burbujas Buenas: " + goodBub);
                Debug.Log("Burbujas Malas: " + badBub);
                
                if (goodBub <= 0 && badBub >= 1)
                {
                    Debug.Log("Eliminar Burbujas");
                    bubbleSpawner.DestroyAllBubbles();
                    bubbleSpawner.TrySpawnRemaining();
                    bubbleSpawner.TrySpawnRemaining();
                    bubbleSpawner.TrySpawnBadRemaining();
                }
            }
            else
            {
                Debug.Log("Se acabaron las burbujas");
                // An empty board is refilled the same way; a refill with no keywords left advances
                // to the next verse.
                bubbleSpawner.DestroyAllBubbles();
                bubbleSpawner.TrySpawnRemaining();
                bubbleSpawner.TrySpawnRemaining();
                bubbleSpawner.TrySpawnBadRemaining();
            }
            AudioManager.instance.PlayBubblePop();
        }
        else
        {
            Debug.Log("Palabra equivocada!!");
            AudioManager.instance.PlayWrongSound();
        }
        
    }

    void SelectInput()
    {
        // Reselects only when focus has moved, instead of reactivating the field every frame.
        if (EventSystem.current.currentSelectedGameObject != textInput.gameObject)
        {
            EventSystem.current.SetSelectedGameObject(textInput.gameObject);
            textInput.ActivateInputField();
        }
    }
}
