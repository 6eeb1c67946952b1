using UnityEngine;

/// <summary>
/// Base of every menu: showing a menu activates its object, hiding it deactivates it.
/// </summary>
public class Menu : MonoBehaviour
{
	public Animator ani;

	public virtual void Show()
	{
		gameObject.SetActive(true);
	}

	public virtual void Hide()
	{
		gameObject.SetActive(false);
	}
}
