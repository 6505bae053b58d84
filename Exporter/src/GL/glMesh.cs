using System;
using System.Collections.Generic;

namespace GL
{
    /// <summary>
    /// vertices is interleaved: each vertex takes vertexFormat.stride bytes, with the position
    /// first.
    /// </summary>
    public class glMesh
    {
        public string name;
        public int pos;
        public glVertexFormat vertexFormat;
        public float[] vertices;
        public ushort[] indices;
        public uint numVertices;
        public uint numIndices;
        public glNode[] nodes = new glNode[0];
        public glMeshMeta meta = new glMeshMeta();
        public ulong numBytes;
        public int index;
        public int mtl_k;

        /// <summary>
        /// The box of the first meta.vertices_count positions, three floats each.
        /// </summary>
        public glBbox_t union()
        {
            glBbox_t box = new glBbox_t();
            for (uint i = 0; i < meta.vertices_count * 3; i += 3)
            {
                float[] point = { vertices[i], vertices[i + 1], vertices[i + 2] };
                box = box.union(new glBbox_t { min = point, max = point });
            }
            return box;
        }

        /// <summary>
        /// Makes the node an instance of this mesh: the node takes the mesh and its name as id, and
        /// the mesh lists the node.
        /// </summary>
        public void asNodeOf(glNode node)
        {
            node.setMesh(this);
            node.id = name;
            Array.Resize(ref nodes, nodes.Length + 1);
            nodes[nodes.Length - 1] = node;
        }

        /// <summary>
        /// Same counts, same indices, and positions that differ by no more than tolerance.
        /// </summary>
        public static bool isEqual(glMesh a, glMesh b, float tolerance)
        {
            if (a.meta.vertices_count != b.meta.vertices_count || a.meta.indices_count != b.meta.indices_count)
                return false;
            for (uint i = 0; i < a.meta.indices_count; i++)
            {
                if (a.indices[i] != b.indices[i])
                    return false;
            }
            for (uint i = 0; i < a.meta.vertices_count * 3; i++)
            {
                if (Math.Abs(a.vertices[i] - b.vertices[i]) > tolerance)
                    return false;
            }
            return true;
        }
    }

    public class glMeshMeta
    {
        public uint indices_count;
        public uint vertices_count;
        public int has_normals;
        public int has_uvs;
        public int has_colors;
        public int has_tangents;
        public float[] bbox;
    }

    public static class ArrayHelper
    {
        public static ushort[] ConvertArray(ushort[] array)
        {
            return (ushort[])array.Clone();
        }
    }
}
