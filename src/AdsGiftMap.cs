/*
 * Named reward entries, each with an event for a completed rewarded video and one for an
 * incomplete one.
 */
using UnityEngine;
using System;

public class AdsGiftMap : ScriptableObject 
{
	[Serializable]
	public class AdsGiftEntry
	{
		public string Name;
		public UnityEngine.Events.UnityEvent giftEvent;

		public UnityEngine.Events.UnityEvent badGiftEvent;
	}
}
