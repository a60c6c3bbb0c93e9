/*
 * Routes sound and music playback through MasterAudio, applying the volumes stored in
 * PersistentData.data: effects use sfxVolume and music uses musicVolume. Bus-level controls stop
 * or set volume on the named "Music", "SFX" and "Voice" buses.
 */
using UnityEngine;

public class JalvazoAudio
{
    /// <summary>
    /// Set by PlayMusic to the last requested track name; StopMusic does not clear it.
    /// </summary>
    public static string musicPlaying = string.Empty;

    /// <summary>
    /// Returns the PlaySoundResult so the caller can keep track of the sound, unlike the
    /// PlayAndForget overloads.
    /// </summary>
    public static PlaySoundResult Play(string traq)
    {
        return MasterAudio.PlaySound(traq, PersistentData.data.sfxVolume, null,
            0, null, false, false);
    }

    public static void PlayAndForget(string traq)
    {
        MasterAudio.PlaySoundAndForget(
            traq, PersistentData.data.sfxVolume, null, 0, null);
    }

    public static void PlayAndForget(string traq, Transform trans)
    {
        MasterAudio.PlaySound3DAtTransformAndForget(
            traq, trans, PersistentData.data.sfxVolume, null, 0, null);
    }

    /// <summary>
    /// Plays in 3D and keeps the sound positioned on the transform as it moves.
    /// </summary>
    public static PlaySoundResult PlayFollow(string traq, Transform trans)
    {
        return MasterAudio.PlaySound3DFollowTransform(traq, trans, PersistentData.data.sfxVolume, null,
            0, null, false, false);
    }

    /// <summary>
    /// Plays in 3D at a fixed world position.
    /// </summary>
    public static void PlayAndForget(string traq, Vector3 pos)
    {
        MasterAudio.PlaySound3DAtVector3AndForget(
            traq, pos, PersistentData.data.sfxVolume, null, 0, null);
    }

    /// <summary>
    /// Uses the music volume instead of the effects volume.
    /// </summary>
    public static void PlayMusic(string traq)
    {
        musicPlaying = traq;
        MasterAudio.PlaySoundAndForget(
            traq, PersistentData.data.musicVolume, null, 0, null);
    }

    public static void StopMusic()
    {
        MasterAudio.StopBus("Music");
    }

    public static void SetMusicVolume(float vol)
    {
        MasterAudio.SetBusVolumeByName("Music", vol);
    }

    public static void SetSFXVolume(float vol)
    {
        MasterAudio.SetBusVolumeByName("SFX", vol);
    }

    public static void SetVoiceVolume(float vol)
    {
        MasterAudio.SetBusVolumeByName("Voice", vol);
    }
}
