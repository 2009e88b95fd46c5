/*
 * Loads audio cues and clips from Resources once per name and returns the cached object on later
 * requests, until Destroy drops both caches.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioCache
{
    private Dictionary<string, AudioCue> loadedAudioCues = new Dictionary<string, AudioCue>();
    private Dictionary<string, AudioClip> loadedAudioClips = new Dictionary<string, AudioClip>();
    
    public AudioCache() {}
    
    public AudioCue LoadAudioCue(string name)
    {
        if (loadedAudioCues.ContainsKey(name) == true)
        {
            return loadedAudioCues[name];
        }else
        {
            // A missing resource is cached as null too, so later calls return null without trying
            // Resources again.
            AudioCue cue = Resources.Load(name) as AudioCue;
            loadedAudioCues.Add(name, cue);
            return cue;
        }
    }
    
    public AudioClip LoadAudioClip(string name)
    {
        if (name == null)
        {
            return null;
        }else if (loadedAudioClips.ContainsKey(name) == true)
        {
            return loadedAudioClips[name];
        }else
        {
            AudioClip clip = Resources.Load(name) as AudioClip;
            loadedAudioClips.Add(name, clip);
            return clip;
        }
    }
    
    public void Destroy()
    {
        // Dropping the dictionaries releases the cache's references so UnloadUnusedAssets can free
        // those assets. Any load after this fails because the dictionaries are null.
        loadedAudioCues = null;
        loadedAudioClips = null;
        Resources.UnloadUnusedAssets();
    }
}
