/*
 * Notification timer entry: an amount, its unit (Second by default), a title and a body text.
 */
using UnityEngine;
using System;

public class TimerMap : ScriptableObject 
{
	[Serializable]
	public class TimerEntry
	{
        public int time;
        public string title;
        public string descriptions;
        public Unit unit = Unit.Second;

		public enum Unit { Hour, Day, Week, Second }
	}
}
