/*
 * Each frame, switches this object's AudioSource on or off from a saved preference: the Music key
 * if SoundMusic is set, otherwise the Sound key.
 */
using UnityEngine;

public class AudioSettings : MonoBehaviour {

    public bool SoundMusic;

    void Update()
    {
        if (SoundMusic)
        {
            // With the key unsaved the AudioSource keeps its current state; a stored 1 enables it,
            // and any other value disables it.
            if(PlayerPrefs.HasKey("Music"))
            {
                if (PlayerPrefs.GetInt("Music") == 1)
                {
                    gameObject.GetComponent<AudioSource>().enabled = true;
                }
                else
                {
                    gameObject.GetComponent<AudioSource>().enabled = false;
                }
            }
          

        }
        else
        {
            if (PlayerPrefs.HasKey("Sound"))
            {
                if (PlayerPrefs.GetInt("Sound") == 1)
                {
                    gameObject.GetComponent<AudioSource>().enabled = true;
                }
                else
                {
                    gameObject.GetComponent<AudioSource>().enabled = false;
                }

            }
          

        }
    }
}
