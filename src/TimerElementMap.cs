/*
 * Holds a serializable entry pairing an on or off state with a duration in seconds.
 */
using UnityEngine;

public class TimerElementMap : ScriptableObject
{
    [System.Serializable]
    public class TimerElementEntry
    {
        public enum Type { On, Off }
        public Type timerType;
        public float time;
    }
}
