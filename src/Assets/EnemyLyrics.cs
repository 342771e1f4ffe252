/*
 * Asset data for one verse: lines shown in order, keywords to type, and bad words for extra
 * bubbles.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Lyric", menuName = "ScriptableObjects/Lyrics", order = 1)]
public class EnemyLyrics : ScriptableObject
{
    public List<string> lyrics;
    public string[] keywords;
    public string[] badWords;
}
