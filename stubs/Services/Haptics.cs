// Stand-in for the iOS haptic feedback plugin (not available here): no device to buzz; each trigger
// prints a "[haptic] ..." line.
using System;

public class iOSHapticFeedback
{
    public enum iOSFeedbackType
    {
        ImpactLight,
        ImpactMedium,
        ImpactHeavy,
        Failure
    }

    public static iOSHapticFeedback Instance { get; } = new iOSHapticFeedback();

    public void Trigger(iOSFeedbackType feedback)
    {
        Console.WriteLine("[haptic] " + feedback);
    }
}
