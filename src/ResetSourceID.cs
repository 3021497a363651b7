/// <summary>
/// Who asks for the HUD's reset button.
/// </summary>
public enum ResetSourceID
{
	Track,
	Watcher
}
