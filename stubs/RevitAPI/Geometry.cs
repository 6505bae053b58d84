// Stand-in for Revit's API (Autodesk.Revit.DB): points, transforms and the box geometry that an
// element's box in the model file gives.
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ()
        {
        }

        public XYZ(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public XYZ Add(XYZ source)
        {
            return new XYZ(X + source.X, Y + source.Y, Z + source.Z);
        }

        internal double Dot(XYZ other)
        {
            return X * other.X + Y * other.Y + Z * other.Z;
        }
    }

    /// <summary>
    /// A point maps to BasisX * x + BasisY * y + BasisZ * z + Origin.
    /// </summary>
    public class Transform
    {
        internal Transform(XYZ basisX, XYZ basisY, XYZ basisZ, XYZ origin)
        {
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
            Origin = origin;
        }

        public static Transform Identity
        {
            get { return new Transform(new XYZ(1, 0, 0), new XYZ(0, 1, 0), new XYZ(0, 0, 1), new XYZ()); }
        }

        // A translation by the file's [x, y, z], or the identity when there is none.
        internal static Transform FromOffset(JToken offset)
        {
            Transform transform = Identity;
            if (offset != null)
            {
                transform.Origin = new XYZ((double)offset[0], (double)offset[1], (double)offset[2]);
            }
            return transform;
        }

        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }
        public XYZ Origin { get; set; }

        public XYZ Translation
        {
            get { return Origin; }
        }

        // The basis vectors are at right angles and of one length.
        public bool IsConformal
        {
            get
            {
                double length = BasisX.Dot(BasisX);
                return Math.Abs(BasisX.Dot(BasisY)) < 1e-9 && Math.Abs(BasisY.Dot(BasisZ)) < 1e-9 && Math.Abs(BasisZ.Dot(BasisX)) < 1e-9
                    && Math.Abs(BasisY.Dot(BasisY) - length) < 1e-9 && Math.Abs(BasisZ.Dot(BasisZ) - length) < 1e-9;
            }
        }

        public bool AlmostEqual(Transform right)
        {
            XYZ[] mine = { BasisX, BasisY, BasisZ, Origin };
            XYZ[] other = { right.BasisX, right.BasisY, right.BasisZ, right.Origin };
            for (int i = 0; i < 4; i++)
            {
                if (Math.Abs(mine[i].X - other[i].X) > 1e-9 || Math.Abs(mine[i].Y - other[i].Y) > 1e-9 || Math.Abs(mine[i].Z - other[i].Z) > 1e-9)
                {
                    return false;
                }
            }
            return true;
        }

        public XYZ OfVector(XYZ vec)
        {
            return new XYZ(
                BasisX.X * vec.X + BasisY.X * vec.Y + BasisZ.X * vec.Z,
                BasisX.Y * vec.X + BasisY.Y * vec.Y + BasisZ.Y * vec.Z,
                BasisX.Z * vec.X + BasisY.Z * vec.Y + BasisZ.Z * vec.Z);
        }

        // This transform applied after the right one.
        public Transform Multiply(Transform right)
        {
            return new Transform(OfVector(right.BasisX), OfVector(right.BasisY), OfVector(right.BasisZ), OfVector(right.Origin).Add(Origin));
        }
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class Options
    {
    }

    public class GeometryObject
    {
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        private readonly List<GeometryObject> objects = new List<GeometryObject>();

        internal void Add(GeometryObject geometryObject)
        {
            objects.Add(geometryObject);
        }

        public IEnumerator<GeometryObject> GetEnumerator()
        {
            return objects.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// A box: six four-cornered faces.
    /// </summary>
    public class Solid : GeometryObject
    {
        // Corner i takes max X when bit 1 is set, max Y with bit 2 and max Z with bit 4.
        private static readonly int[][] sides =
        {
            new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 },
            new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 }
        };

        internal Solid(BoundingBoxXYZ box)
        {
            XYZ[] corners = new XYZ[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new XYZ((i & 1) == 0 ? box.Min.X : box.Max.X, (i & 2) == 0 ? box.Min.Y : box.Max.Y, (i & 4) == 0 ? box.Min.Z : box.Max.Z);
            }
            foreach (int[] side in sides)
            {
                Faces.Add(new Face(Array.ConvertAll(side, i => corners[i])));
            }
        }

        public FaceArray Faces { get; } = new FaceArray();
    }

    public class FaceArray : List<Face>
    {
    }

    public class Face
    {
        private readonly XYZ[] corners;

        internal Face(XYZ[] corners)
        {
            this.corners = corners;
        }

        // Two triangles: corners 0, 1, 2 and 0, 2, 3.
        public Mesh Triangulate()
        {
            return new Mesh(corners, new uint[] { 0, 1, 2, 0, 2, 3 });
        }
    }

    public class Mesh
    {
        private readonly uint[] indices;

        internal Mesh(IList<XYZ> vertices, uint[] indices)
        {
            Vertices = vertices;
            this.indices = indices;
        }

        public IList<XYZ> Vertices { get; }

        public int NumTriangles
        {
            get { return indices.Length / 3; }
        }

        public MeshTriangle get_Triangle(int idx)
        {
            return new MeshTriangle(indices, idx * 3);
        }
    }

    public class MeshTriangle
    {
        private readonly uint[] indices;
        private readonly int start;

        internal MeshTriangle(uint[] indices, int start)
        {
            this.indices = indices;
            this.start = start;
        }

        public uint get_Index(int idx)
        {
            return indices[start + idx];
        }
    }
}
