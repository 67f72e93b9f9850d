/*
 * Builds the top-level menu items from the root XML node. Each child node becomes a StructureItem
 * that shares this map, and items whose environment attribute is set but does not contain the
 * map's environment are dropped.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace Caldedex.Vap.Runtime.BLL.MenuStructure
{
    public class RootStructureItem
    {
        private readonly XmlNode _rootNode;
        private readonly StructureMap _map;
        private StructureItem[] _rootMenuStructureItems;

        public RootStructureItem(XmlNode rootNode, StructureMap map)
        {
            _rootNode = rootNode;
            _map = map;
            construct(rootNode);
        }

        private void construct(XmlNode xmlNode)
        {
        }


        public StructureMap Map { get { return _map; } }

        public StructureItem[] RootMenuStructureItems
        {
            get
            {
                // The array is built on first read and cached, so later changes to the XML are not
                // seen. A null root node yields a cached empty array.
                if (_rootMenuStructureItems == null)
                {
                    var ret = new List<StructureItem>();
                    if (_rootNode != null)
                    {
                        ret.AddRange(_rootNode.ChildNodes.Cast<XmlNode>()
                            .Select(childNode => new StructureItem(childNode, Map))
                            .Where(item => string.IsNullOrEmpty(item.Environment) || item.Environment.Contains(Map.Environment)));
                    }
                    _rootMenuStructureItems = ret.ToArray();
                }
                return _rootMenuStructureItems;
            }
        }
    }
}
