/*
 * Compressor kind; none is zero, then subcritical is 1 and transcritical is 2.
 */
namespace Caldedex.Vap.Runtime.DAL.Objects.Compressor
{
	public enum CompressorType
	{
		none = 0,
		subcritical,
		transcritical
	}
}
