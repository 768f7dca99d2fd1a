/*
 * When a Player-tagged collider with a PlayerScript enters the trigger, adds a flat 60 stamina and
 * deactivates this object so it is used once.
 */
using UnityEngine;

public class PizzaScript : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            PlayerScript playerScript = other.GetComponent<PlayerScript>();
            if (playerScript != null)
            {
                playerScript.stamina += 60f;
                gameObject.SetActive(false);
            }
        }
    }
}
