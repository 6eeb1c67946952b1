/*
 * Each frame, uses built-in Arial for VI and the manager's defaultFont otherwise, then sets the
 * text to the localised value for ID.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalisedText : MonoBehaviour 
{
	public string ID = string.Empty;

	Text textField;

	void Awake()
	{
		textField = gameObject.GetComponent<Text>();
	}

	void Update()
	{
		/* HOT FIX FONT */
		if (LocalisationManager.CurLang == LocalisationManager.Language.VI) 
		{
			gameObject.GetComponent<Text> ().font = Resources.GetBuiltinResource (typeof(Font), "Arial.ttf") as Font;
		} 
		else 
		{
			gameObject.GetComponent<Text> ().font = LocalisationManager.instance.defaultFont;
		}

		textField.text = LocalisationManager.GetValue (ID);
	}
}
