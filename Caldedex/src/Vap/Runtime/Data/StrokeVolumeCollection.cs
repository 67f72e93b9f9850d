/*
 * A StrokeVolume list whose Add skips any item that Contains already finds.
 */
using System.Collections.Generic;

namespace Caldedex.Vap.Runtime.Data
{
	public class StrokeVolumeCollection : List<StrokeVolume>
	{
		/// <summary>
		/// This hides List.Add rather than overriding it, so calls made through a
		/// List&lt;StrokeVolume&gt; reference still add duplicates.
		/// </summary>
		public new void Add(StrokeVolume volume)
		{
			if (!Contains(volume))
				base.Add(volume);
		}
	}
}
