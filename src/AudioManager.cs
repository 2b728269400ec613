/*
 * Keeps one persistent audio object that gives each configured Sound its own AudioSource and plays
 * sounds by name. The first enabled instance claims Instance and survives scene loads. Later
 * copies destroy themselves before they create any sources. Start plays the entry named "Theme",
 * and SetMasterVolume writes to the mixer's exposed "MasterVolume" parameter.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;

public class AudioManager : MonoBehaviour
{
    public static AudioManager Instance;
    
    public AudioMixer audioMixer;
    
    public Sound[] sounds;

    void OnEnable()
    {
        if(Instance == null)
        {
            Instance = this;
        } 
        else
        {
            Destroy(gameObject);
            return;
        }
        
        DontDestroyOnLoad(gameObject);
        
        // Each Sound's clip, volume, pitch, loop flag and mixer group are copied once into a new
        // AudioSource. Changing the Sound's float or bool fields later does not update its source.
        foreach(Sound sound in sounds)
        {
            sound.source = gameObject.AddComponent<AudioSource>();
            sound.source.clip = sound.clip;

            sound.source.volume = sound.volume;
            sound.source.pitch = sound.pitch;
            sound.source.loop = sound.loop;

            sound.source.outputAudioMixerGroup = sound.audioMixerGroup;
        }
    }

    void Start()
    {
        Play("Theme");
    }
    
    public void Play(string name)
    {
        // Names must match exactly. With duplicate names Array.Find returns the first match, and a
        // missing name only logs a warning.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if(s == null)
        {
            Debug.LogWarning("Sound with the name " + name + " was not found.");
            return;
        }
        s.source.Play();
    }

    public void SetMasterVolume(float masterLvl)
    {
        audioMixer.SetFloat("MasterVolume", masterLvl);
    }
}
