// Stand-in for Unity's UnityEngine.EventSystems: the newest EventSystem is the current one.
namespace UnityEngine.EventSystems;

public class EventSystem : MonoBehaviour
{
    public static EventSystem current;

    public EventSystem() => current = this;

    public GameObject currentSelectedGameObject { get; private set; }

    /// <summary>
    /// No select or deselect events are sent here, unlike Unity.
    /// </summary>
    public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
}
