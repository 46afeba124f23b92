// Stand-in for Orthello's OTSound: one sound that OTSounds drives by messages (delay, play, playing time,
// repeat, expired, destroy). Playing prints the clip's name; a sound plays once, for its clip's length.
using System;
using UnityEngine;

public class OTSound
{
    public enum MessageType { HasDelay, Wait, Play, Playing, Repeat, Expired, Destroy }

    public int tick;
    public bool isPlaying;
    float delay, time;
    OTSoundClip clip;

    /// <summary>Looks the clip up by name in OTSounds and joins its list of sounds.</summary>
    public OTSound(string name)
    {
        OTSounds.instance.lookup.TryGetValue(name.ToLower(), out clip);
        OTSounds.instance.sounds.Add(this);
    }

    public bool ready { get { return clip != null && clip.ready; } }

    public OTSound Delay(float seconds) { delay = seconds; return this; }

    public bool _boolMessage(MessageType message, float value = 0)
    {
        switch (message)
        {
            case MessageType.HasDelay: return delay > 0;
            case MessageType.Wait: delay -= value; return delay > 0;
            case MessageType.Play:
                Console.WriteLine("audio: " + clip.clip.name);
                isPlaying = true;
                time = 0;
                return true;
            case MessageType.Playing:
                time += value;
                isPlaying = time < clip.clip.length;
                return isPlaying;
            case MessageType.Repeat: return false;
            case MessageType.Expired: return time >= clip.clip.length;
            default:
                OTSounds.instance.sounds.Remove(this);
                return true;
        }
    }
}
