namespace EventExtensions
{
	public delegate void EventDelegate();

	public static class EventExtensions
	{
		/// <summary>
		/// Raises the event; an event without subscribers is null and does nothing.
		/// </summary>
		public static void Fire(this EventDelegate eventDelegate)
		{
			if (eventDelegate != null)
				eventDelegate();
		}
	}
}
