/// <summary>
/// Which trigger of a checkpoint ring a car passed: the centre or the edge.
/// </summary>
public enum CheckpointPassType
{
	Perfect,
	Fail
}
