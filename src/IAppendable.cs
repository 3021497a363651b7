using System.Text;

/// <summary>
/// Writes its save data onto a builder; see StringBuilderExtensions.AppendExtended.
/// </summary>
public interface IAppendable
{
	StringBuilder AppendTo(StringBuilder builder);
}
