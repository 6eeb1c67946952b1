using UnityEngine;

public class Wood : Elements
{
    // Start is called before the first frame update
    void Start()
    {
    
    }

    private void OnCollisionEnter2D(Collision2D coll)
    {
        // Only hits faster than 2 units per second play a sound, so resting contact is silent.
        if (rb.velocity.magnitude > 2)
        {
            SoundManager.PlaySfx("contact_wood");
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
