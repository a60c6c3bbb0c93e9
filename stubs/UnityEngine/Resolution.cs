// Stand-in for UnityEngine.Resolution (Unity 4 API): a screen mode.
namespace UnityEngine
{
	public struct Resolution
	{
		public int width, height, refreshRate;
	}
}
