/// <summary>
/// Underlay colours of the long menu buttons; SpriteManager.GetLongButton gives each its sprite.
/// </summary>
public enum MenuButtonColor
{
	Green,
	Yellow
}
