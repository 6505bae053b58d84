using System.Collections.Generic;
using Autodesk.Revit.DB;
using GL;

namespace Exporter
{
    /// <summary>
    /// An exported element, or the root of a document, with its face meshes, its box and the
    /// instances under it. createNodesInInstance makes a node for each mesh in meshNodes.
    /// </summary>
    public class MyInstance
    {
        public Transform transform = Transform.Identity;
        public List<glMesh> meshes = new List<glMesh>();
        public List<MyInstance> children = new List<MyInstance>();
        public Dictionary<glMesh, glNode> meshNodes = new Dictionary<glMesh, glNode>();
        public glBbox_t bBox = new glBbox_t();
        public glNode smashedNode;
        public int mergeMesh;
        public int linkID;
    }
}
