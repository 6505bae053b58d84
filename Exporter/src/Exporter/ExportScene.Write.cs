using System.Collections.Generic;
using GL;

namespace Exporter
{
    public partial class ExportScene
    {
        /// <summary>
        /// Adds the instance's nodes, numbered by counter, and their meshes to the scene, then its
        /// children's, depth first.
        /// </summary>
        static void writeInstance(MyInstance ins, MyInstance parent, int depth)
        {
            foreach (KeyValuePair<glMesh, glNode> pair in ins.meshNodes)
            {
                pair.Value.index = counter++;
                scene.nodes.Add(pair.Value);
                pair.Key.pos = scene.meshes.Count;
                scene.meshes.Add(pair.Key);
            }
            foreach (MyInstance child in ins.children)
            {
                writeInstance(child, ins, depth + 1);
            }
        }
    }
}
