using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-level overlay: the coffee slot and the countdown, which the level's objects switch on.
/// </summary>
public class GameMenu : Menu
{
	public GameObject item;
	public GameObject timer;
	public Text timerText;
}
