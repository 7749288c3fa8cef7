/*
 * Instantiates each prefab in the list once, in order, during Awake.
 */
using UnityEngine;

public class initiate : MonoBehaviour
{

    public GameObject[] prefab;


    void Awake()
    {
        for (int x = 0; x < prefab.Length; x++)
        {
            Instantiate(prefab[x]);
        }
    }
}
