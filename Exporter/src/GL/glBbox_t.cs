using System;

namespace GL
{
    /// <summary>
    /// An axis-aligned box; min and max stay null while it holds no point.
    /// </summary>
    public class glBbox_t
    {
        public float[] min;
        public float[] max;

        public glBbox_t union(glBbox_t other)
        {
            if (other.min == null)
                return this;
            if (min == null)
                return other;
            glBbox_t box = new glBbox_t { min = new float[3], max = new float[3] };
            for (int i = 0; i < 3; i++)
            {
                box.min[i] = Math.Min(min[i], other.min[i]);
                box.max[i] = Math.Max(max[i], other.max[i]);
            }
            return box;
        }

        /// <summary>
        /// [minX, minY, minZ, maxX, maxY, maxZ], or null for an empty box.
        /// </summary>
        public float[] ToFloatArray()
        {
            return min == null ? null : new[] { min[0], min[1], min[2], max[0], max[1], max[2] };
        }
    }

    /// <summary>
    /// An instance's own transform placed under its parent's.
    /// </summary>
    public class glTransform
    {
        private Autodesk.Revit.DB.Transform own = Autodesk.Revit.DB.Transform.Identity;
        private Autodesk.Revit.DB.Transform parent = Autodesk.Revit.DB.Transform.Identity;

        public void setTransform(Autodesk.Revit.DB.Transform transform)
        {
            own = transform;
        }

        public void setParent(Autodesk.Revit.DB.Transform transform)
        {
            parent = transform;
        }

        public Autodesk.Revit.DB.Transform transform()
        {
            return parent.Multiply(own);
        }
    }
}
