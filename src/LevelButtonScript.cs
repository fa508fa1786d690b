/*
 * Passes the first pointer press on this button to the level manager with its level name, then
 * ignores later presses.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LevelButtonScript : MonoBehaviour, IPointerDownHandler
{
    public SelectLevelManager selectLevelManager;
    public string LevelName;
    public bool interactable = true;

    public void OnPointerDown(PointerEventData eventData)
    {
        if(interactable)
        {
            selectLevelManager.PressLevelButton(LevelName);
            // Cleared so repeated taps can't call PressLevelButton twice; nothing shown sets it
            // back to true.
            interactable = false;
        }
    }
}
