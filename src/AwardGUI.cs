using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Popup for an achievement just earned. Only the panel is shown and hidden; this object stays
/// active.
/// </summary>
public class AwardGUI : MonoBehaviour
{
	public GameObject panel;
	public Text titleText;
	public Text nameText;
	public Image image;

	// Counts the awards shown, so only the hide of the latest one closes the panel.
	private int shown;

	public void ShowAward(string title, string name, Sprite image)
	{
		titleText.text = title;
		nameText.text = name;
		this.image.sprite = image;
		panel.SetActive(true);
		shown++;
		StartCoroutine(HideAward(shown));
	}

	private IEnumerator HideAward(int number)
	{
		// Real time, as awards come while the win menu holds the time scale at 0.
		yield return new WaitForSecondsRealtime(3.0f);
		if (number == shown)
		{
			panel.SetActive(false);
		}
	}
}
