/*
 * Node-changing callback that records every Shape node inserted into the document while it is
 * attached. This lets the caller reach those shapes after an insertion. Inserting, removing and
 * removed events are ignored.
 */
using System.Collections.Generic;
using Aspose.Words;

namespace Caldedex.Vap.Runtime.BLL.Print
{
    public class HtmlNodeChangingCallback : INodeChangingCallback
    {
        private readonly List<Node> _insertedNodes = new List<Node>();

        /// <summary>
        /// Returns the live list, not a copy, and it grows with each later shape insertion.
        /// </summary>
        public List<Node> InsertedNodes => _insertedNodes;

        public void NodeInserting(NodeChangingArgs args)
        {
        }

        public void NodeInserted(NodeChangingArgs args)
        {
            if (args.Node.NodeType == NodeType.Shape)
            {
                _insertedNodes.Add(args.Node);
            }
        }

        public void NodeRemoving(NodeChangingArgs args)
        {
        }

        public void NodeRemoved(NodeChangingArgs args)
        {
        }
    }
}
