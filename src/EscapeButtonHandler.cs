using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends the Escape (Android back) key to the last registered receiver, so an open popup or window
/// takes it before the pane or race below it.
/// </summary>
public class EscapeButtonHandler : MonoBehaviour
{
	static EscapeButtonHandler instance;
	static List<IEscapeBackable> receivers;

	/// <summary>
	/// Registering again moves the receiver to the top.
	/// </summary>
	public static void Register(IEscapeBackable receiver)
	{
		if (instance == null)
		{
			// Polls the key from the persistent anchor, so it keeps working across scene loads.
			instance = CreationHelper.SpawnScriptInstance<EscapeButtonHandler>(PersistentAnchor.Get());
			receivers = new List<IEscapeBackable>();
		}
		receivers.Remove(receiver);
		receivers.Add(receiver);
	}

	public static void Deregister(IEscapeBackable receiver)
	{
		if (receivers != null)
			receivers.Remove(receiver);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape) && receivers.Count > 0)
		{
			receivers[receivers.Count - 1].EscapeButtonAction();
		}
	}
}
