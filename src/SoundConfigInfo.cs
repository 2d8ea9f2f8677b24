/*
 * Holds the BGM and SE volumes as whole steps from 0 to MAX_VOLUME and pushes them as decibels to
 * the exposed parameters of the GlobalAudioMixer resource.
 */
using UnityEngine;
using UnityEngine.Audio;

[System.Serializable]
public class SoundConfigInfo
{
    public const int MAX_VOLUME = 10;

    public int BGMVolume {get; set;}
    public int SEVolume {get; set;}

    public void Initialize()
    {
        BGMVolume = MAX_VOLUME;
        SEVolume = MAX_VOLUME;
    }

    public void Apply(SoundConfigInfo src)
    {
        BGMVolume = src.BGMVolume;
        SEVolume = src.SEVolume;

        ApplyCurrent();
    }

    public void ApplyCurrent()
    {
        SetVolume("BGMVolume", BGMVolume);
        SetVolume("SEVolume", SEVolume);

    }

    void SetVolume(string name, int v)
    {
        // Each step becomes a linear gain, which is then turned into dB. For example, 5 gives 0.5
        // and about -6 dB, and 10 gives 0 dB. A step of 0 is clamped to 0.0001, which gives -80
        // dB.
        float volume = Mathf.Clamp((float)v/MAX_VOLUME, 0.0001f, 1.0f);
        float dn = (20.0f * Mathf.Log10(volume));

        AudioMixer mixer = Resources.Load("GlobalAudioMixer") as AudioMixer;
        mixer.SetFloat(name, Mathf.Clamp(dn, -80.0f, 0.0f));
    }
}
