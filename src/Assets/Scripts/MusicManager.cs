/*
 * Turns on one random music object at start; the integer Random.Range excludes its upper bound, so
 * every index can be chosen.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {
    public GameObject[] MusicSources;
    public GameObject musicSource;

	// Use this for initialization
	void Start () 
    {
        musicSource = MusicSources[UnityEngine.Random.Range(0,MusicSources.Length)];
        musicSource.SetActive(true);
    }
}
