using System.Collections.Generic;

namespace GL
{
    /// <summary>
    /// vertices is interleaved: each vertex takes vertexFormat.stride floats, with the position
    /// first.
    /// </summary>
    public class glMesh
    {
        public string name;
        public int pos;
        public glVertexFormat vertexFormat;
        public float[] vertices;
        public uint[] indices;
        public uint numVertices;
        public uint numIndices;
        public List<glNode> nodes;
    }
}
