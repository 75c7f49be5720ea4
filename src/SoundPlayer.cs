/*
 * Loads the clips found under the Sounds resources folder into a static dictionary keyed by clip
 * name when Start runs. Code anywhere can then play them by name through the static PlaySound
 * overloads. Lookups fail until a SoundPlayer's Start has filled the dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoundPlayer : MonoBehaviour {
    
    private static Dictionary<string, AudioClip> sounds;
    
    void Start()
    {
        SoundPlayer.sounds = new Dictionary<string, AudioClip>();
        LoadSounds();
    }
    private void LoadSounds()
    {
        var res = Resources.LoadAll("Sounds");
        foreach (var mp3 in res)
        {
            var clip = (AudioClip) mp3;
            // Clip names are the keys, so two clips with the same name make Add throw.
            SoundPlayer.sounds.Add(clip.name, clip);
        }
    }
    void Update()
    {
    }
    
    public static void PlaySound(string name)
    {
		if(UserInterface.soundEnabled)
        	AudioSource.PlayClipAtPoint(SoundPlayer.sounds[name], Vector3.zero);
    }

    public static void PlaySound(string name, bool looped, Transform loop_obj)
    {
        if (looped)
        {
            // PlayClipAtPoint plays on a temporary source of its own, so a looped clip plays on loop_obj's.
            AudioSource source = loop_obj.GetComponent<AudioSource>();
            source.clip = SoundPlayer.sounds[name];
            source.loop = true;
            source.Play();
        }
        else
            AudioSource.PlayClipAtPoint(SoundPlayer.sounds[name], Vector3.zero);
    }
}
