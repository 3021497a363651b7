/// <summary>
/// Told which RollerIntButton was tapped, by its id.
/// </summary>
public interface IIntButtonReceiver
{
	void ButtonPressed(int id);
}
