/*
 * Hands out clips in shuffled rounds, so each list entry plays once per round, reshuffling the
 * list in place whenever a round begins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AudioCue : ScriptableObject
{

    public List<AudioClip> clips;

    private int lastClip;

    public float Volume = 1.0f;


    /// <summary>
    /// Swaps each position with a random one, reordering the clips list itself.
    /// </summary>
    void ShuffleClips()
    {
        for (int i = 0; i < clips.Count; i++)
        {
            int a = Random.Range(0, clips.Count);
            AudioClip save = clips[i];
            clips[i] = clips[a];
            clips[a] = save;


        }
    }

    public AudioClip ChooseRandomClip()
    {
        if (clips.Count == 0)
            return null;

        // lastClip is 0 on the first call and after each wrap, so every round starts reshuffled.
        if (lastClip == 0)
            ShuffleClips();

        AudioClip ret = clips[lastClip];

        lastClip++;
        // With 3 clips, calls return positions 0, 1, 2, then wrap.
        if (lastClip >= clips.Count)
            lastClip = 0;

        return ret;
    }
}
