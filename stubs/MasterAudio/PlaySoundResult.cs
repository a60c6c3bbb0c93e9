// Stand-in for MasterAudio's PlaySoundResult: the variation a PlaySound call started.
using DarkTonic.MasterAudio;

public class PlaySoundResult
{
	public readonly SoundGroupVariation ActingVariation;

	public PlaySoundResult(SoundGroupVariation variation)
	{
		ActingVariation = variation;
	}
}
