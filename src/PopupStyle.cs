/// <summary>
/// Which buttons a popup offers: OK, OK and Cancel, or Cancel.
/// </summary>
public enum PopupStyle
{
	OKOnly,
	OKCancel,
	CancelOnly
}
