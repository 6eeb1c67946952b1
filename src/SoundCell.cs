/*
 * Per-sound flags and ID that SoundManager reads to pause, stop and remove clips.
 */
using UnityEngine;

public class SoundCell : MonoBehaviour
{
	[HideInInspector]
	public bool toRemove;

	public bool pause;

	[HideInInspector]
	public bool stoped;

	public string ID = "sound";
}
