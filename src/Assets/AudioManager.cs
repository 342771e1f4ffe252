/*
 * Gives other scripts one shared entry point for music and sound effects through the static
 * instance set in Awake; each randomized effect picks a clip from its array and restarts its own
 * source.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioSource StartSound;
    public AudioSource MusicLoop;
    public AudioSource MusicEnd;
    
    public AudioClip[] enemyDialogues;
    public AudioSource enemyDialogue;
    public AudioClip[] typos;
    public AudioSource typeSource;
    
    public AudioClip[] bubblePops;
    public AudioSource bubblePopSOurce;
    
    public AudioSource WrongSource;
    
    void Awake() => instance = this;

    public void PlayStartSound()
    {
        StartSound.Play();
    }
    
    public void PlayMusicLoop()
    {
        MusicLoop.Play();
    }
    public void StopMusicLoop()
    {
        MusicLoop.Stop();
    }

    public void PlayMusicEnd()
    {
        MusicEnd.Play();
    }

    public void PlayEnemyDialogues()
    {
        // Stopping first restarts the source even mid-clip; the integer Random.Range excludes its
        // upper bound, so three clips give index 0, 1 or 2, and an empty array makes indexing
        // throw.
        enemyDialogue.Stop();
        enemyDialogue.clip = enemyDialogues[Random.Range(0, enemyDialogues.Length)];
        enemyDialogue.Play();
    }
    
    public void PlayTypo()
    {
        typeSource.Stop();
        typeSource.clip = typos[Random.Range(0, typos.Length)];
        typeSource.Play();
    }
    
    public void PlayBubblePop()
    {
        bubblePopSOurce.Stop();
        bubblePopSOurce.clip = bubblePops[Random.Range(0, bubblePops.Length)];
        bubblePopSOurce.Play();
    }
    
    public void PlayWrongSound()
    {
        WrongSource.Play();
    }
}
