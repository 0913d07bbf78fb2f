/*
 * Indexes loaded audio clips by clip name, and radio clips by the subtitle ID the radio plays, in
 * static dictionaries. The Try lookups read these dictionaries, so they only find what scanning
 * has added so far.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WKLocalizationDebugger.Scanners;

public class AudioClipScanner : ObjectScanner
{
    public static Dictionary<string, AudioClip> AudioClips = [];
    public static Dictionary<string, AudioClip> RadioClips = [];

    public static bool TryGetAudioClip(string clipName, out AudioClip audioClip)
    {
        audioClip = null;
        // Returns false for a null name, an absent key or a stored null clip; in each of these
        // cases audioClip ends up null.
        return clipName != null && AudioClips != null && AudioClips.TryGetValue(clipName, out audioClip) && audioClip != null;
    }

    public static bool TryGetRadioClip(string subtitleID, out AudioClip radioClip)
    {
        radioClip = null;
        return subtitleID != null && RadioClips != null && RadioClips.TryGetValue(subtitleID, out radioClip) && radioClip != null;
    }

    public override void Scan()
    {
        Scan<AudioClip>((o) => HandleAudioClip(o));
        Scan<ENV_Radio>((o) => HandleRadio(o));
    }

    public void HandleAudioClip(AudioClip audioClip)
    {
        if (audioClip?.name == null) return;
        if (AudioClips == null) AudioClips = [];
        // Clips that share a name overwrite each other, so the last one found wins.
        AudioClips[audioClip.name] = audioClip;
    }

    public void HandleRadio(ENV_Radio radio)
    {
        // A radio is indexed only if it plays its own clip rather than a radio station and has a
        // non-empty subtitle; the subtitle is the key.
        if (radio != null && !radio.useRadioStation && !string.IsNullOrEmpty(radio.subtitleOnPlay) && radio.radioClip != null)
        {
            if (RadioClips == null) RadioClips = [];
            RadioClips[radio.subtitleOnPlay] = radio.radioClip;
        }
    }
}
