/// <summary>
/// Two kinds of video ad zone: interstitial or rewarded.
/// </summary>
public enum ADCVideoZoneType
{
	Interstitial,
	Rewarded
}
