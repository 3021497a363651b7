using System;

using UnityEngine;

/** Dispatches events based on the app's ability/inability to run. */
public class AppStateEventDispatcher : MonoBehaviour {

	private static AppStateEventDispatcher instance;

	/** Called as soon as the application receives the pause notification. */
	public static event Action WillPause;

	/** Called just before the app resumes execution. */
	public static event Action WillResume;

	/** Called whenever the app loses focus. */
	public static event Action WillLoseFocus;

	/** Called just before the app regains focus. */
	public static event Action WillRegainFocus;

	/** Called just before the application terminates. */
	public static event Action WillQuit;


	/** Create the dispatcher in the scene. */
	public static void Create()
	{
		// Only one dispatcher is ever created; repeated calls do nothing.
		if (instance) return;

		// Placed under the persistent anchor so the events keep firing across scene loads.
		instance = CreationHelper.SpawnScriptInstance<AppStateEventDispatcher>(PersistentAnchor.Get());
	}

	void OnApplicationPause(bool paused)
	{
		// false means the app is resuming, so WillResume fires.
		if (paused)
		{
			if (WillPause != null)
				WillPause();
		}
		else
		{
			if (WillResume != null)
				WillResume();
		}
	}

	void OnApplicationFocus(bool regainedFocus)
	{
		if (regainedFocus)
		{
			if (WillRegainFocus != null)
				WillRegainFocus();
		}
		else
		{
			if (WillLoseFocus != null)
				WillLoseFocus();
		}
	}

	void OnApplicationQuit()
	{
		// Subscribers must finish their work here, as the app exits afterward.
		if (WillQuit != null)
			WillQuit();
	}

	private string GetTag()
	{
		return "[AppStateDispatcher] ";
	}
}
