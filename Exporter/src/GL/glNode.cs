/*
 * A scene-graph node that points at a shared mesh and a material and carries a row-major 3x4
 * transform, an element id, a layer and child indices. computeBBox runs every mesh vertex through
 * that transform to get the node's box. A mesh and a transform of twelve floats must therefore be
 * set first, or it fails on a null reference. The views list is copied when set, while the array
 * passed to setTransform is kept as given.
 */
using _4DTranscoding;
using System.Collections.Generic;

namespace GL
{
    public class glNode
    {
        public int elementId;
        string name;
        glMaterial material;
        glMesh mesh;
        float[] m_bbox;
        float[] m_transform;
        bool billboard;
        bool hasTransform;
        int layer;
        List<glView> m_views;

        int nodeN;
        public int mtlIndex;
        public string id;
        public int index;
        public List<int> childs = new List<int>();
        
        public glMaterial Material
        {
            get { return material; }
        }

        public glMesh Mesh
        {
            get { return mesh; }
        }

        public float[] BBox
        {
            get { return m_bbox; }
        }

        public int Layer
        {
            get { return layer; }
            set { layer = value; }
        }

        public float[] Transform
        {
            get { return m_transform; }
        }

        public bool HasTransform
        {
            get { return hasTransform; }
            set { hasTransform = value; }
        }

        public bool Billboard
        {
            get { return billboard; }
            set { billboard = value; }
        }

        public List<glView> Views
        {
            get { return m_views; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public void setMaterial(glMaterial mat)
        {
            material = mat;
        }

        public void setMesh(glMesh msh)
        {
            mesh = msh;
        }

        /// <summary>
        /// Stores the caller's array without copying it and, unlike SetTransform, leaves
        /// HasTransform as it was.
        /// </summary>
        public void setTransform(float[] mat)
        {
            m_transform = mat;
        }

        /// <summary>
        /// Row-major 3x4: row r holds component r of BasisX, BasisY, BasisZ and the origin.
        /// </summary>
        public void SetTransform(Autodesk.Revit.DB.Transform transform)
        {
            Autodesk.Revit.DB.XYZ[] columns = { transform.BasisX, transform.BasisY, transform.BasisZ, transform.Origin };
            m_transform = new float[12];
            // Example: a pure translation to (5, 0, 0) gives m_transform[3] = 5, with 1 at [0],
            // [5] and [10], the identity diagonal.
            for (int c = 0; c < 4; c++)
            {
                m_transform[c] = (float)columns[c].X;
                m_transform[4 + c] = (float)columns[c].Y;
                m_transform[8 + c] = (float)columns[c].Z;
            }
            hasTransform = true;
        }

        /// <summary>
        /// A copy is stored, so later changes to the caller's list do not reach the node; null
        /// stays null.
        /// </summary>
        public void setViews(IList<glView> views)
        {
            m_views = views != null ? new List<glView>(views) : null;
        }

        /// <summary>
        /// The result holds min X, Y, Z and then max X, Y, Z in transformed space. With zero
        /// vertices the box stays at float.MaxValue and float.MinValue, the latter being the most
        /// negative float.
        /// </summary>
        public void computeBBox()
        {
            // The count comes from mesh.numVertices, not from meta.vertices_count as in
            // glMesh.union.
            uint numVertices = mesh.numVertices;

            int i;
            int xyz_offset = 0;

            float[] matr = m_transform;

            double[] v_xyz = new double[3], v_tmp = new double[3];

            float[] bbox = new float[6] { float.MaxValue, float.MaxValue, float.MaxValue, float.MinValue, float.MinValue, float.MinValue };

            for (i = 0; i < numVertices; i++)
            {
                // The position is the first three floats of each stride-sized vertex record; the
                // stride counts bytes.
                xyz_offset = (int)(i * mesh.vertexFormat.stride / sizeof(float));

                // Example: with a stride of 32 bytes, vertex 2 starts at float index 16.
                v_xyz[0] = mesh.vertices[xyz_offset + 0];
                v_xyz[1] = mesh.vertices[xyz_offset + 1];
                v_xyz[2] = mesh.vertices[xyz_offset + 2];

                // Each output coordinate is one matrix row times the point plus that row's fourth
                // entry. With an identity basis and origin (5, 0, 0), the vertex (1, 2, 3) becomes
                // (6, 2, 3). The sums are taken in double and narrowed to float only when stored.
                v_tmp[0] = matr[0] * v_xyz[0] + matr[1] * v_xyz[1] + matr[2] * v_xyz[2] + matr[3];
                v_tmp[1] = matr[4] * v_xyz[0] + matr[5] * v_xyz[1] + matr[6] * v_xyz[2] + matr[7];
                v_tmp[2] = matr[8] * v_xyz[0] + matr[9] * v_xyz[1] + matr[10] * v_xyz[2] + matr[11];

                if (v_tmp[0] < bbox[0])
                    bbox[0] = (float)v_tmp[0];

                if (v_tmp[1] < bbox[1])
                    bbox[1] = (float)v_tmp[1];

                if (v_tmp[2] < bbox[2])
                    bbox[2] = (float)v_tmp[2];

                if (v_tmp[0] > bbox[3])
                    bbox[3] = (float)v_tmp[0];

                if (v_tmp[1] > bbox[4])
                    bbox[4] = (float)v_tmp[1];

                if (v_tmp[2] > bbox[5])
                    bbox[5] = (float)v_tmp[2];
            }
            m_bbox = bbox;
        }
    }
}
