using System.Text;

public static class StringBuilderExtensions
{
	public static StringBuilder AppendExtended(this StringBuilder builder, IAppendable appendable)
	{
		return appendable.AppendTo(builder);
	}

	/// <summary>
	/// Drops the last character, such as a trailing separator.
	/// </summary>
	public static StringBuilder RemoveLast(this StringBuilder builder)
	{
		return builder.Remove(builder.Length - 1, 1);
	}
}
