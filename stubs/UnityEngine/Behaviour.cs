// Stand-in for UnityEngine.Behaviour (Unity 4 API): a component that can be enabled; toggling sends OnEnable/OnDisable when active.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool enabledField = true;

		public bool enabled
		{
			get => enabledField;
			set
			{
				if (enabledField == value) return;
				enabledField = value;
				PlayerLoop.Refresh(this);
			}
		}
	}
}
