/*
 * Hides its own object when DeactivateDagger is called.
 */
using UnityEngine;

public class Dagger : MonoBehaviour {
    public void DeactivateDagger()
    {
        gameObject.SetActive(false);
    }
}
