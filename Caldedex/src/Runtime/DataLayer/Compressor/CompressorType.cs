/*
 * Compressor kinds; none is zero and so the default value.
 */
namespace Caldedex.Runtime.DataLayer.Compressor {

	public enum CompressorType
	{
		none,
		subcritical,
		transcritical
	}
}
