// Stand-in for the MasterAudio plug-in: plays nothing; keeps bus volumes and which sounds play where.
// Sounds whose result the caller gets (PlaySound, PlaySound3DFollowTransform) and sounds of a group listed in
// GroupBus play until stopped (or their transform is destroyed); other *AndForget sounds are one-shots and are not kept.
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

public class MasterAudio : MonoBehaviour
{
	public static readonly Dictionary<string, float> BusVolumes = new Dictionary<string, float>();
	// Sound group name → bus name; the host fills it (e.g. music tracks → "Music").
	public static readonly Dictionary<string, string> GroupBus = new Dictionary<string, string>();
	public static readonly List<SoundGroupVariation> Playing = new List<SoundGroupVariation>();

	static SoundGroupVariation Play(string group, float volume, Transform t, Vector3 position, bool keep)
	{
		Playing.RemoveAll(v => v.Transform is object && v.Transform == null);
		string bus;
		GroupBus.TryGetValue(group, out bus);
		SoundGroupVariation variation = new SoundGroupVariation(group, bus, volume, t, t != null ? t.position : position);
		if (keep || bus != null) Playing.Add(variation);
		return variation;
	}

	public static PlaySoundResult PlaySound(string sType, float volumePercentage, float? pitch, float delaySoundTime, string variationName, bool attachToSource, bool isChaining)
	{
		return new PlaySoundResult(Play(sType, volumePercentage, null, Vector3.zero, true));
	}

	public static PlaySoundResult PlaySound3DFollowTransform(string sType, Transform sourceTrans, float volumePercentage, float? pitch, float delaySoundTime, string variationName, bool attachToSource, bool isChaining)
	{
		return new PlaySoundResult(Play(sType, volumePercentage, sourceTrans, Vector3.zero, true));
	}

	public static bool PlaySoundAndForget(string sType, float volumePercentage, float? pitch, float delaySoundTime, string variationName)
	{
		Play(sType, volumePercentage, null, Vector3.zero, false);
		return true;
	}

	public static bool PlaySound3DAtTransformAndForget(string sType, Transform sourceTrans, float volumePercentage, float? pitch, float delaySoundTime, string variationName)
	{
		Play(sType, volumePercentage, sourceTrans, Vector3.zero, false);
		return true;
	}

	public static bool PlaySound3DAtVector3AndForget(string sType, Vector3 sourcePosition, float volumePercentage, float? pitch, float delaySoundTime, string variationName)
	{
		Play(sType, volumePercentage, null, sourcePosition, false);
		return true;
	}

	public static void StopAllSoundsOfTransform(Transform sourceTrans)
	{
		Playing.RemoveAll(v => v.Transform == sourceTrans && v.Transform is object);
	}

	public static void StopBus(string busName)
	{
		Playing.RemoveAll(v => v.Bus == busName);
	}

	public static void SetBusVolumeByName(string busName, float newVolume)
	{
		BusVolumes[busName] = newVolume;
	}
}
