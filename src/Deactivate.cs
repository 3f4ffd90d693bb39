/*
 * Deactivates the GameObject it is attached to when deactivateTaunter1 is invoked.
 */
using UnityEngine;

public class Deactivate : MonoBehaviour
{

    public void deactivateTaunter1()
    {
        gameObject.SetActive(false);
    }



}
