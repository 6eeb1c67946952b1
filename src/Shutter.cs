/*
 * Fades a full-screen CanvasGroup in and out to cover changes between screens. Show activates the
 * object, resets alpha to 0 and tweens it to 1, then runs the caller's callback once the screen is
 * covered. Hide tweens alpha back to 0, either at once or after a real-time delay, and deactivates
 * the object when the fade ends. Hide only acts while the object is active, so a later fade-out
 * depends on a Show having run first.
 */
using SimpleTween;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Shutter : MonoBehaviour
{
    private CanvasGroup screenFade;
    public bool startStateIsHidden;
    public GameObject textField;
    public GameObject logo;
    public bool isShowLogo;
    public Image bg;
    public GameObject loading;
    [Range(0, 5)]
    public float timeToHide = 0.5f;
    [Range(0, 5)]
    public float timeToShow = 0.5f;

    private void Awake()
    {
        screenFade = gameObject.GetComponent<CanvasGroup>();
        // Only alpha is set here. The active state stays as it is in the scene, and Hide does
        // nothing while the object is inactive.
        if (startStateIsHidden)
        {
            screenFade.alpha = 0.0f;
        }
        else
        {
            screenFade.alpha = 1.0f;
        }
    }

    public void Show(Callback onCompletedCB, float delay = 0.0f)
    {
        // Logo, text and background are changed only when a logo is assigned. With isShowLogo the
        // cover is white with a label; otherwise it is plain black.
        if (logo != null)
        {
            if (isShowLogo)
            {
                logo.SetActive(true);
                textField.SetActive(true);
                logo.GetComponent<Text>().text = "Loading";
                bg.color = Color.white;
            }
            else
            {
                logo.SetActive(false);
                textField.SetActive(false);
                bg.color = Color.black;
            }
        }
        if (delay == 0.0f)
        {
            delay = 0.0f;
        }

        screenFade.gameObject.SetActive(true);
        // Alpha is forced to 0 first, so each fade-in starts from fully transparent.
        screenFade.alpha = 0.0f;
        SimpleTweener.AddTween(() => screenFade.alpha, x => screenFade.alpha = x, 1.0f, timeToShow).OnCompleted(onCompletedCB).Delay(delay);
    }

    public void Hide(float delay = 0.0f, Callback beforeComplete = null, float delayBeforeStart = 0.0f)
    {
        if (delayBeforeStart == 0.0f)
        {
            delayBeforeStart = 0.0f;
        }
        if (beforeComplete != null)
        {
            // This runs at once, before any delay or fade, not when the fade-out finishes.
            beforeComplete();
        }
        // A positive delay goes through the coroutine and ignores delayBeforeStart. With no delay,
        // delayBeforeStart is passed to the tween instead.
        if (delay > 0.0f)
        {
            StartCoroutine(ShutterCoroutine(delay, timeToHide));
        }
        else
        {
            if (screenFade.gameObject.activeSelf) SimpleTweener.AddTween(() => screenFade.alpha, x => screenFade.alpha = x, 0.0f, timeToHide).OnCompleted(() => { screenFade.gameObject.SetActive(false); }).Delay(delayBeforeStart);
        }
    }

    private IEnumerator ShutterCoroutine(float delay, float time)
    {
        // A realtime wait lets the delay elapse even while Time.timeScale is 0, as it is under the
        // paused menus.
        yield return new WaitForSecondsRealtime(delay);
        // Activity is checked after the wait, so the fade is skipped if the object was deactivated
        // in the meantime.
        if (screenFade.gameObject.activeSelf) SimpleTweener.AddTween(() => screenFade.alpha, x => screenFade.alpha = x, 0.0f, time).OnCompleted(() => { screenFade.gameObject.SetActive(false); });
    }
}
