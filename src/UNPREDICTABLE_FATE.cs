using UnityEngine;


public class UNPREDICTABLE_FATE : MonoBehaviour
{
    public PlayerScript ps;

    void Start()
    {
        // Integer Random.Range excludes the upper bound, so the result is 70..89.
        ps.maxStamina = Random.Range(70, 90);  // Set the random value
        ps.stamina = ps.maxStamina;  // Set stamina to the same value
    }
}
