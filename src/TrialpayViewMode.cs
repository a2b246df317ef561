/// <summary>
/// View modes are numbered 1 and 2, so the default value zero matches neither mode.
/// </summary>
public enum TrialpayViewMode
{
	Fullscreen = 1,
	Popup = 2
}
