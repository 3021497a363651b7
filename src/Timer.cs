/*
 * A race clock. A static time accumulates Time.deltaTime only while the component is enabled, so
 * Run and Stop just toggle enabled; Awake zeroes time and leaves the clock stopped. The static
 * formatters build text in one shared StringBuilder and clear it on each call.
 */
using UnityEngine;
using System.Text;

public class Timer : MonoBehaviour {

	public static Timer instance;

	/// <summary>
	/// Static, so other code reads Timer.time without the instance.
	/// </summary>
	public static float time;

	static readonly StringBuilder builder = new StringBuilder(10);

	void Awake() {
		instance = this;
		time = 0;
		enabled = false;
	}

	void OnDestroy() {
		instance = null;
	}

	public void Run() {
		enabled = true;
	}

	public void Stop() {
		enabled = false;
	}

	public void ResetTime() {
		enabled = false;
		time = 0;
	}

	void Update() {
		time += Time.deltaTime;
	}

	public string FormattedTime {
		get {
			return FormatTime(time);
		}
	}

	public static string FormatTime(float timeToFormat) {
		// Truncates to hundredths, e.g. 83.456 s becomes 8345.
		int hundredth = (int)(timeToFormat * 100);

		builder.Clear();
		
		// Under one hour (360000 hundredths) the format is MM:SS.hh, e.g. 8345 gives 01:23.45.
		if(hundredth < 360000) {
			int min = hundredth / 6000;
			hundredth %= 6000;
			
			int sec = hundredth / 100;
			hundredth %= 100;
			
			if(min > 9)
				builder.Append(min);
			else {
				builder.Append(0).Append(min);
			}
			builder.Append(':');
			
			if(sec > 9)
				builder.Append(sec);
			else {
				builder.Append(0).Append(sec);
			}
			builder.Append('.');
			
			if(hundredth > 9)
				builder.Append(hundredth);
			else {
				builder.Append(0).Append(hundredth);
			}
			
			return builder.ToString();
		}
		
		// An hour or more uses HH:MM:SS.hh, e.g. 3723.5 s gives 01:02:03.50.
		int h = hundredth / 360000;
		hundredth %= 360000;
		
		int m = hundredth / 6000;
		hundredth %= 6000;
		
		int s = hundredth / 100;
		hundredth %= 100;

		return builder.AppendFormat("{0:00}:{1:00}:{2:00}.{3:00}", h, m, s, hundredth).ToString();
	}

	public static string FormatSeconds(float timeToFormat) {

		// Truncates to whole seconds.
		int seconds = (int)timeToFormat;

		builder.Clear();

		if(seconds >= 60 * 60) {
			int hours = seconds / (60 * 60);
			seconds %= (60 * 60);
			if(hours > 9) builder.Append(hours); else builder.Append(0).Append(hours);
			builder.Append(':');
		}

		// After the hour branch, seconds are always under an hour, so minutes and seconds always
		// follow, e.g. 3725 gives "01:02:05" and 125 gives "02:05".
		if(seconds < 60 * 60) {
			int minutes = seconds / 60;
			seconds %= 60;

			if(minutes > 9) builder.Append(minutes); else builder.Append(0).Append(minutes);
			builder.Append(':');
			if(seconds > 9) builder.Append(seconds); else builder.Append(0).Append(seconds);
		}

		return builder.ToString();
	}
	
}
