// Stand-in for MegaFiers' MegaMorph: holds each channel's morph percent; deforms nothing.
using System.Collections.Generic;
using UnityEngine;

public class MegaMorph : MonoBehaviour
{
	readonly Dictionary<int, float> percents = new Dictionary<int, float>();

	public void SetPercent(int channel, float percent)
	{
		percents[channel] = percent;
	}
}
