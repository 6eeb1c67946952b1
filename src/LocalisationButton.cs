/*
 * Each frame, shows the current language code on this Text, for example "EN".
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalisationButton : MonoBehaviour 
{
	Text textField;

	void Awake()
	{
		textField = gameObject.GetComponent<Text>();
	}

	void Update()
	{
		textField.text = LocalisationManager.CurLang.ToString ();
	}
}
