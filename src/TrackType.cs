/// <summary>
/// The track scenes; RaceData.GetTrackSceneName loads the scene of this name.
/// </summary>
public enum TrackType
{
	Track1
}
