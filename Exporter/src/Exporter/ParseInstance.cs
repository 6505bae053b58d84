using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.DB;
using GL;

namespace Exporter
{
    /// <summary>
    /// Makes the nodes of an instance with many meshes on several threads.
    /// </summary>
    public class ParseInstance
    {
        private readonly Func<ushort[], int, int> getMaterial;
        private readonly Action<int, string, string> addElementToDic;

        public ParseInstance(Func<ushort[], int, int> getMaterial, Action<int, string, string> addElementToDic)
        {
            this.getMaterial = getMaterial;
            this.addElementToDic = addElementToDic;
        }

        /// <summary>
        /// The mesh count from which an instance's nodes are made on several threads.
        /// </summary>
        public static int multithreadingMeshCount()
        {
            return 100;
        }

        /// <summary>
        /// Does what the serial branch of createNodesInInstance does for each mesh; the material
        /// list, the id lists and the instance's map are shared, so they are changed under a lock.
        /// </summary>
        public void multithreadingMergeNodesInInstancewithmeshes(MyInstance instance, List<glMesh> meshes, Transform transform)
        {
            Parallel.ForEach(meshes.Where(mesh => mesh != null), mesh =>
            {
                glNode node = new glNode();
                mesh.index = 0;
                mesh.asNodeOf(node);
                node.SetTransform(transform);
                lock (instance)
                {
                    node.mtlIndex = getMaterial(mesh.indices, mesh.mtl_k);
                    addElementToDic(instance.linkID, node.id.Split('$')[0], node.id);
                    instance.meshNodes.Add(mesh, node);
                }
            });
        }
    }
}
