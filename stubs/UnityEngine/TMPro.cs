// Stand-in for Unity's TextMeshPro (TMPro): instead of rendering, a text prints with its object's name.
using System;
using UnityEngine;

namespace TMPro;

public class TextMeshProUGUI : MonoBehaviour
{
    string shown;

    public string text
    {
        get => shown;
        set
        {
            shown = value;
            Console.WriteLine(gameObject.name + ": " + value);
        }
    }
}

public class TMP_InputField : MonoBehaviour
{
    /// <summary>
    /// This is a plain field, so setting it raises no change event, unlike TextMeshPro's input
    /// field.
    /// </summary>
    public string text = "";

    // Focus is the terminal's: the example reads a line whenever the field is active.
    public void ActivateInputField()
    {
    }
}
