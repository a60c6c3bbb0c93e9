// Stand-in for UnityEngine.SkinnedMeshRenderer (Unity 4 API): a Renderer that holds its blend-shape weights and draws nothing.
using System.Collections.Generic;

namespace UnityEngine
{
	public class SkinnedMeshRenderer : Renderer
	{
		readonly Dictionary<int, float> weights = new Dictionary<int, float>();

		public void SetBlendShapeWeight(int index, float value) => weights[index] = value;
	}
}
