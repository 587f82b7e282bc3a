/*
 * Links mouse hover to the EventSystem's selection, so a hovered control becomes the selected one
 * and one highlight serves both pointer and keyboard or controller input.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Selectable))]
public class HighlightFix : MonoBehaviour, IPointerEnterHandler, IDeselectHandler {
	
	public void OnPointerEnter(PointerEventData eventData)
	{
	    // Skips the call while the EventSystem is already in the middle of changing the selection.
	    if (!EventSystem.current.alreadySelecting)
	        EventSystem.current.SetSelectedGameObject(this.gameObject);
	}
 
	public void OnDeselect(BaseEventData eventData)
	{
	    // Sends a pointer-exit so the hover highlight clears when another control takes the
	    // selection.
	    GetComponent<Selectable>().OnPointerExit(null);
	}
}
