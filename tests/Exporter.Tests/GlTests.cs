/*
 * Unit tests of the GL scene types and helpers. They cover vertex formats cached by id, view
 * centring, node bounding boxes under a transform, and a turned linked box's centre written to
 * metadata.json under a comma-decimal culture. They also cover room and material equality, texture
 * resizing from image files and from files of byte numbers, and parameter values given in metric
 * with unit signs.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using GL;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Exporter.Tests
{
    public class SceneTests
    {
        [Fact]
        public void VertexFormatsAreMadeOncePerId()
        {
            glScene scene = new glScene();
            // A stride of 32 bytes fits 3 position, 3 normal and 2 UV floats of 4 bytes; position
            // alone gives the 12 checked below.
            glVertexFormat withNormalAndUv = scene.findVertexFormat(1, true, true, false);

            Assert.Equal(32u, withNormalAndUv.stride);
            // A second request for id 1 with other flags returns the cached format, so the flags
            // matter only when an id is first seen.
            Assert.Same(withNormalAndUv, scene.findVertexFormat(1, false, false, true));
            Assert.Equal(12u, scene.findVertexFormat(2, false, false, false).stride);
            Assert.Equal(2, scene.vertexFormats.Count);
        }

        [Fact]
        public void CentralizeMovesTheEyeByHalfTheScaledBox()
        {
            glView view = new glView { eye = new double[] { 2, 0, 1 } };
            // The box is min (0,0,0) and max (10,4,2) with scale 2. The expected eye (8,4,1)
            // equals the scaled max (10,4,2) minus the old eye, and height 8 is twice the 4-unit Y
            // extent.
            view.centralize(new float[] { 0, 0, 0, 10, 4, 2 }, 2);

            Assert.Equal(new double[] { 8, 4, 1 }, view.eye);
            Assert.Equal(8, view.height);
        }

        [Fact]
        public void ComputeBBoxPlacesTheStridedPositions()
        {
            glMesh mesh = new glMesh { vertexFormat = new glScene().findVertexFormat(0, false, false, false), numVertices = 2 };
            mesh.vertices = new float[] { 1, 2, 3, -4, 5, 6 };
            glNode node = new glNode();
            node.setMesh(mesh);
            // Read as three rows with the translation last, this adds 10 to x and -1 to z. So
            // (1,2,3) goes to (11,2,2) and (-4,5,6) to (6,5,5), giving min (6,2,2) and max
            // (11,5,5).
            node.setTransform(new float[] { 1, 0, 0, 10, 0, 1, 0, 0, 0, 0, 1, -1 });
            node.computeBBox();

            Assert.Equal(new float[] { 6, 2, 2, 11, 5, 5 }, node.BBox);
        }

        [Fact]
        public void CenterPositionTurnsALinkedBoxThenMovesItByTheOriginAndWritesDotDecimals()
        {
            // BasisX (0,1,0) and BasisY (-1,0,0) turn the box a quarter turn about Z. The centre
            // (0.5,0.5,0.5) maps to (0.5*0 - 0.5 + 10, 0.5, 0.5) = (9.5, 0.5, 0.5), the expected
            // offsets with unit 1.
            Transform turned = Transform.Identity;
            turned.BasisX = new XYZ(0, 1, 0);
            turned.BasisY = new XYZ(-1, 0, 0);
            turned.Origin = new XYZ(10, 0, 0);
            CenterPosition center = new CenterPosition { unit = 1 };
            center.elevateMaxMin(null, new Exporter.MyInstance { bBox = new glBbox_t { min = new float[] { 0, 0, 0 }, max = new float[] { 1, 1, 1 } } }, turned);
            // outputPath is static, so this points the metadata write into the test's own folder.
            RvtProcessor.outputPath = Path.Combine(Models.NewFolder(), "metadata.json");
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as decimal separator; the test checks that the JSON still holds
            // dot decimals, and the finally restores the culture for later tests.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                center.writeCenterPositionJson(0, 0);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }

            JObject metadata = JObject.Parse(File.ReadAllText(RvtProcessor.outputPath));
            Assert.Equal(new[] { 9.5, 0.5, 0.5 }, new[] { "offsetX", "offsetY", "offsetZ" }.Select(key => (double)metadata[key]));
        }

        [Fact]
        public void RoomsWithTheSameIdAreOneInAHashSet()
        {
            // Two rooms with the same Id collapse into one entry, so glRoom's equality and hash
            // code must both depend on Id.
            Assert.Single(new HashSet<glRoom> { new glRoom { Id = "7" }, new glRoom { Id = "7" } });
        }

        [Fact]
        public void MaterialsMatchOnTheirDiffuseColourAlone()
        {
            glMaterial grey = new glMaterial { diffuse = new double[] { 0.5, 0.5, 0.5 }, transparent = 0 };

            // The fourth diffuse value, transparent and isGlass all differ here, yet the materials
            // match; a change in the blue component alone breaks the match below.
            Assert.True(grey.isEqual(new glMaterial { diffuse = new double[] { 0.5, 0.5, 0.5, 1 }, transparent = 0.9, isGlass = true }));
            Assert.False(grey.isEqual(new glMaterial { diffuse = new double[] { 0.5, 0.5, 0.6 } }));
        }
    }

    public class GlTests
    {
        [Fact]
        public void ProcessImageSquaresThePowerOfTwoWidthUnderTheJpgName()
        {
            string folder = Models.NewFolder();
            string png = Path.Combine(folder, "texture.png");
            using (Bitmap source = new Bitmap(300, 200))
            {
                source.Save(png, ImageFormat.Png);
            }

            // A 300×200 source comes out as 512×512, the power of two above 300, saved as .jpg
            // beside the input, while srcWidth reports the original 300.
            Assert.True(glImage.ProcessImage(png, png, out string outFilename, out int srcWidth));

            Assert.Equal(Path.Combine(folder, "texture.jpg"), outFilename);
            Assert.Equal(300, srcWidth);
            using (Image written = Image.FromFile(outFilename))
            {
                Assert.Equal(new Size(512, 512), written.Size);
            }
        }

        [Fact]
        public void ProcessImageReadsAnImageWrittenAsNumbersOnOneLineOrOnSeveral()
        {
            string folder = Models.NewFolder();
            string[] numbers;
            using (Bitmap source = new Bitmap(100, 60))
            using (MemoryStream png = new MemoryStream())
            {
                source.Save(png, ImageFormat.Png);
                numbers = png.ToArray().Select(b => b.ToString()).ToArray();
            }
            string oneLine = Path.Combine(folder, "one.txt");
            File.WriteAllText(oneLine, string.Join(" ", numbers));
            string severalLines = Path.Combine(folder, "several.txt");
            // The PNG's bytes are written as decimal numbers, 16 per line; (n + 15) / 16 rounds
            // the line count up so that a partial last line is kept.
            File.WriteAllLines(severalLines, Enumerable.Range(0, (numbers.Length + 15) / 16).Select(i => string.Join(" ", numbers.Skip(i * 16).Take(16))));

            foreach (string text in new[] { oneLine, severalLines })
            {
                Assert.True(glImage.ProcessImage(text, text, out string outFilename, out int srcWidth));
                Assert.Equal(100, srcWidth);
            }
        }

        [Fact]
        public void ParameterValuesTakeMetricUnitSigns()
        {
            Element wall = Models.Open("house.json").GetElement(new ElementId(40));
            Element surveyPoint = wall.Document.GetElement(new ElementId(50));

            Utility.GetParameterUnitTypeInfo(wall.LookupParameter("Area"), out object area, out string areaSign);
            Utility.GetParameterUnitTypeInfo(wall.LookupParameter("Length"), out object length, out string lengthSign);
            Utility.GetParameterUnitTypeInfo(surveyPoint.LookupParameter("N/S"), out object number, out string numberSign);

            // Values come back as strings with two decimals, in metres or square metres, and the
            // survey point's N/S coordinate also gets the metre sign.
            Assert.Equal(new object[] { "27.87", "m²", "9.14", "m", "36.73", "m" }, new[] { area, areaSign, length, lengthSign, number, numberSign });
        }
    }
}
