/// <summary>
/// Input modes; World, value 0, is the only one defined.
/// </summary>
public enum InputState
{
	World = 0
}
