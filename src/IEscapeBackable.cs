/// <summary>
/// Receives the Escape (Android back) key while it is the last one registered with EscapeButtonHandler.
/// </summary>
public interface IEscapeBackable
{
	void EscapeButtonAction();
}
