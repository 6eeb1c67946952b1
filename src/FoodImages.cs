using UnityEngine;

/// <summary>
/// Swaps this sprite for the food image that Universe chooses.
/// </summary>
public class FoodImages : MonoBehaviour
{
	// Use this for initialization
	void Awake ()
    {
        gameObject.GetComponent<SpriteRenderer>().sprite = Universe.instance.foodSprite();
    }
}
