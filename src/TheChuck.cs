/*
 * Stores the first ChuckMainInstance found in Awake statically; later ones keep it.
 */
using UnityEngine;

public class TheChuck : MonoBehaviour
{
    public static ChuckMainInstance instance; 

    private void Awake()
    {
        if (instance == null) {
            instance = GetComponent<ChuckMainInstance>();
        }
    }
}
