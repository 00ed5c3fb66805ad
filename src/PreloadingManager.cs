/*
 * Keeps the first instance alive across scene loads, with firstLoad true; each later scene's
 * duplicate is destroyed and switches the survivor's flag to false.
 */
using UnityEngine;

public class PreloadingManager : MonoBehaviour {

    public bool firstLoad;
    public static PreloadingManager Instance { get; set; }

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            // The flag is set on the surviving instance, not on the copy being destroyed.
            Instance.firstLoad = false;
        }
        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
            Instance.firstLoad = true;
        }
    }
}
