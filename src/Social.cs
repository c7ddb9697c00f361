/*
 * Looks up and caches the UISound click source at start, ignoring any exception the lookup throws.
 */
using UnityEngine;

public class Social : MonoBehaviour {
    private AudioSource click;

    private void Start()
    {
        try
        {
            click = GameObject.Find("UISound").GetComponent<AudioSource>();
        }
        catch (System.Exception)
        {

        }
    }
}
