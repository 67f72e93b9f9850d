/*
 * Checks Manager's lookup of embedded resources by dotted path: a found path yields a stream that
 * loads as XML with a /structures/standard node. A missing path throws exactly Exception, not a
 * subclass, and the message names that path.
 */
using System;
using System.IO;
using System.Xml;
using Caldedex.Vap.Resources;
using Xunit;

namespace Caldedex.Tests
{
    public class ResourcesTests
    {
        [Fact]
        public void GetResourceStream_ReturnsEmbeddedFileByDottedPath()
        {
            using (Stream stream = Manager.GetResourceStream("Menu.StructureMap.xml"))
            {
                var map = new XmlDocument();
                map.Load(stream);
                Assert.NotNull(map.SelectSingleNode("/structures/standard"));
            }
        }

        [Fact]
        public void GetResourceStream_ThrowsNamingTheMissingPath()
        {
            var ex = Assert.Throws<Exception>(() => Manager.GetResourceStream("Menu.Missing.xml"));
            Assert.Contains("Menu.Missing.xml", ex.Message);
        }
    }
}
