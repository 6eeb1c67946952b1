using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Moves the stage list sideways with the pointer. Buttons read canClickButton, so the release
/// at the end of a swipe presses none.
/// </summary>
public class SwipeMenu : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public Transform content;
	public bool canClickButton = true;

	public void OnBeginDrag(PointerEventData eventData)
	{
		canClickButton = false;
	}

	public void OnDrag(PointerEventData eventData)
	{
		canClickButton = false;
		content.position = content.position + new Vector3(eventData.delta.x, 0, 0);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		// The release's click comes in this same frame, so buttons work again from the next one.
		StartCoroutine(EnableClick());
	}

	private IEnumerator EnableClick()
	{
		yield return null;
		canClickButton = true;
	}
}
