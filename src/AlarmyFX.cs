using UnityEngine;

/// <summary>
/// Animation event target that resets the impact effect to state 0.
/// </summary>
public class AlarmyFX : MonoBehaviour
{

    public void SetState()
    {
        gameObject.GetComponent<Animator>().SetInteger("state", 0);
    }

    // Update is called once per frame
    void Update () {

    }
}
