/// <summary>
/// Popup kinds: confirmations, info and insufficient car, tuning or funds notices.
/// </summary>
public enum PopupType
{
	Confirm,
	Info,
	ConfirmSpend,
	InsufficientCar,
	InsufficientTuning,
	InsufficientFunds
}
