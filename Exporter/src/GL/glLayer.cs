/*
 * Plain data for a layer: its id, name, visibility, color, nodes and whether it is used.
 */
using System.Collections.Generic;

namespace GL
{
    public class glLayer
    {
        public int id;
        public string name;
        public bool visible;
        public float[] color;
        public IList<glNode> nodes;
        public bool isUsed;
    }
}
