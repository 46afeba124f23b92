/*
 * Checks that a sound queued with a delay stays silent at first, plays its clip once the delay has
 * passed, and is then dropped from the component's list.
 */
using UnityEngine;
using Xunit;

public class OTSoundsTests
{
    [Fact]
    public void ADelayedSoundPlaysThenIsRemoved()
    {
        Engine.Reset();
        GameObject go = new GameObject("sounds");
        // In Unity, a component added to an inactive object is not enabled until activation, so
        // soundClips is filled first.
        go.SetActive(false);
        OTSounds sounds = go.AddComponent<OTSounds>();
        sounds.soundClips = new[] { new OTSoundClip { name = "Horn", clip = new AudioClip { name = "horn.wav", length = 0.1f } } };
        go.SetActive(true);
        // The lowercase name still finds the clip named Horn, as the later assertions require.
        new OTSound("horn").Delay(0.2f);

        Assert.DoesNotContain("audio: horn.wav", Play.Printed(() => { for (int i = 0; i < 5; i++) Engine.Frame(); }));
        Assert.Contains("audio: horn.wav", Play.Printed(() => { for (int i = 0; i < 10; i++) Engine.Frame(); }));
        // The sound stays listed while its clip plays and is gone ten frames later.
        Assert.Single(sounds.sounds);
        for (int i = 0; i < 10; i++) Engine.Frame();
        Assert.Empty(sounds.sounds);
    }
}
