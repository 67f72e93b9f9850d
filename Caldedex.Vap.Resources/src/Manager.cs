/*
 * Opens a resource embedded in this assembly by relative path, and throws when no resource
 * matches.
 */
using System;
using System.IO;
using System.Reflection;

namespace Caldedex.Vap.Resources
{
	public static class Manager
    {
		public static Stream GetResourceStream(string path)
		{
			// With the prefix, "x.png" is looked up under the manifest name
			// "Caldedex.Vap.Resources.x.png".
			Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream("Caldedex.Vap.Resources." + path);
			if (s == null) {
				throw new Exception("Manager: Resource with path '" + path + "' not found");
			}
			return s;
		}
	}
}
