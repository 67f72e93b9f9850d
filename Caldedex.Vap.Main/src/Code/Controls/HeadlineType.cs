namespace Caldedex.Vap.Main.Code.Controls
{
	/// <summary>
	/// Level of a <see cref="Headline"/>: h1 is the largest, h4 the smallest and not bold.
	/// </summary>
	public enum HeadlineType
	{
		h1,
		h2,
		h3,
		h4
	}
}
