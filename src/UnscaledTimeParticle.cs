/*
 * Advances a particle system by real frame time while timeScale is below 0.01, so its effect keeps
 * playing during a pause. At normal time scale it does nothing.
 */
using UnityEngine;

public class UnscaledTimeParticle : MonoBehaviour
{
    private void Update()
    {
        if (Time.timeScale < 0.01f)
        {
            gameObject.GetComponent<ParticleSystem>().Simulate(Time.unscaledDeltaTime, true, false);
        }
    }
}
