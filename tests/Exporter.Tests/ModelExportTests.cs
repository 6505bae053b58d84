using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using ICSharpCode.SharpZipLib.Zip;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Exporter.Tests
{
    public class ModelExportTests
    {
        [Fact]
        public void ExecuteExportsTheModel()
        {
            string folder = Models.NewFolder();
            int reported = 0;
            // ExportCommand.Instance is shared, so the handler is removed in finally to keep it
            // from reporting into later tests.
            ValueChangedEventHandler progress = (sender, e) => reported = e.Value;
            ExportCommand.Instance.ValueChanged += progress;
            string output;
            try
            {
                output = Models.Export(Models.Open("house.json"), folder, command =>
                {
                    command.compress = true;
                    command.locationType = 3;
                });
            }
            finally
            {
                ExportCommand.Instance.ValueChanged -= progress;
            }

            // Unique ids are the title followed by the element id as eight lowercase hex digits,
            // for example 40 as 00000028 and 42 as 0000002a.
            string[] walls = { "house.rvt-00000028", "house.rvt-00000029", "house.rvt-0000002a" };
            JObject scene = JObject.Parse(File.ReadAllText(output + "house/json/scene0.json"));
            // Each wall gives six nodes, one per face with suffix $0 to $5, listed wall by wall.
            Assert.Equal(walls.SelectMany(wall => Enumerable.Range(0, 6).Select(face => wall + "$" + face)), scene["nodes"].Select(node => (string)node["id"]));
            // maxCountInstance 18 matches three walls of six faces each, and the last progress
            // value reported equals maxCount.
            Assert.Equal(new[] { 6, 18, 6 }, new[] { ExportCommand.Instance.maxCount, ExportCommand.Instance.maxCountInstance, reported });
            JObject metadata = JObject.Parse(File.ReadAllText(output + "house/metadata.json"));
            Assert.Equal(new[] { 15.0, 10.0, 5.0, 6, 18 }, new[] { "offsetX", "offsetY", "offsetZ", "objectId", "selectObjectId" }.Select(key => (double)metadata[key]));
            Assert.Equal("house.rvt", (string)JArray.Parse(File.ReadAllText(output + @"house\json\modelConfig.json"))[0]["name"]);
            // The top-level config.json spells the key "Name", while modelConfig.json uses "name".
            Assert.Equal("house.rvt", (string)JArray.Parse(File.ReadAllText(output + @"\data\config\config.json"))[0]["Name"]);
            JObject software = JObject.Parse(File.ReadAllText(output + "house/data/config/house/house.json"));
            Assert.Equal(new[] { "house", "6" }, new[] { (string)software["modelName"], (string)software["topbottom"] });
            // pathjson holds the folder that the scene files were written to.
            Assert.True(File.Exists((string)software["pathjson"] + "/scene0.json"));
            // A header line plus one line per wall, the same content that ModelInfoTests checks in
            // full.
            Assert.Equal(4, File.ReadAllLines(output + @"house\Wall Schedule").Length);
            // On Linux the output directory's backslashes stay in the archive's folder names.
            using (ZipFile zip = new ZipFile(folder + @"\out\house.rvt\\house.zip"))
            {
                // Only these three files go into the archive; each entry name starts with
                // "out/house.rvt/", which is cut off before the sorted comparison.
                Assert.Equal(new[] { "house/data/config/house/house.json", "house/json/scene0.json", "house/metadata.json" },
                    zip.Cast<ZipEntry>().Select(entry => entry.Name.Substring("out/house.rvt/".Length)).OrderBy(name => name));
            }
        }

        [Fact]
        public void TheWalkedViewIsTheDefault3DViewElseACopyOfTheCoordinationViewWithTheHokTemplate()
        {
            Document house = Models.Open("house.json");
            string houseOutput = Models.Export(house, Models.NewFolder());
            Document office = Models.Open("office.json");
            string officeOutput = Models.Export(office, Models.NewFolder());

            // house.json already has a {3D} view, so it is walked as it is and no second View3D is
            // made.
            Assert.Equal("{3D}", (string)JObject.Parse(File.ReadAllText(houseOutput + "house/json/scene0.json"))["views"][0]["name"]);
            Assert.Single(new FilteredElementCollector(house).OfClass(typeof(View3D)));
            // office.json has no {3D} view, so the walked view is a new copy of the coordination
            // view, which must carry template element 11.
            Assert.Equal("Coordinate Copy 1", (string)JObject.Parse(File.ReadAllText(officeOutput + "office/json/scene0.json"))["views"][0]["name"]);
            View3D copy = new FilteredElementCollector(office).OfClass(typeof(View3D)).Cast<View3D>().First(v => v.Name == "Coordinate Copy 1");
            Assert.Equal(11, copy.ViewTemplateId.IntegerValue);
        }

        [Fact]
        public void EqualFacesOfAnElementAreJoinedIntoOneMeshWhenInstancing()
        {
            // The wall's box has equal min and max, so its six faces coincide; with isInstance set
            // they end up in a single node with id suffix $0.
            string output = Models.Export(Models.OpenText(@"{ ""title"": ""post.rvt"", ""pathName"": ""C:\\post.rvt"", ""lengthUnit"": ""DUT_DECIMAL_FEET"",
                ""elements"": [ { ""id"": 1, ""class"": ""ProjectInfo"", ""name"": ""Post"" }, { ""id"": 2, ""class"": ""View3D"", ""name"": ""{3D}"" },
                    { ""id"": 3, ""class"": ""Wall"", ""name"": ""Post"", ""category"": ""Walls"", ""box"": [5, 5, 5, 5, 5, 5] } ] }"), Models.NewFolder(), command => command.isInstance = 1);

            JToken node = JObject.Parse(File.ReadAllText(output + "post/json/scene0.json"))["nodes"].Single();
            Assert.Equal("post.rvt-00000003$0", (string)node["id"]);
            // 72 values are six faces of four vertices with three coordinates each, all in one
            // mesh.
            Assert.Equal(6 * 4 * 3, node["Mesh"]["vertices"].Count());
        }

        [Fact]
        public void AModelWithoutGeometryWritesItsSceneButNoMetadataAndOneWithoutA3DViewNoScene()
        {
            string output = Models.Export(Models.OpenText(@"{ ""title"": ""empty.rvt"", ""pathName"": ""C:\\empty.rvt"", ""lengthUnit"": ""DUT_DECIMAL_FEET"",
                ""elements"": [ { ""id"": 1, ""class"": ""ProjectInfo"", ""name"": ""Empty"" }, { ""id"": 2, ""class"": ""View3D"", ""name"": ""{3D}"" },
                    { ""id"": 3, ""class"": ""Level"", ""name"": ""Level 1"", ""category"": ""Levels"", ""parameters"": { ""Elevation"": 0 } } ] }"), Models.NewFolder());

            // A level alone gives no geometry: the scene file is still written with no nodes, but
            // metadata.json is not.
            Assert.Empty(JObject.Parse(File.ReadAllText(output + "empty/json/scene0.json"))["nodes"]);
            Assert.False(File.Exists(output + "empty/metadata.json"));

            // With no 3D view at all there is nothing to walk: no scene, and 0 elements.
            output = Models.Export(Models.OpenText(@"{ ""title"": ""plan.rvt"", ""pathName"": ""C:\\plan.rvt"", ""lengthUnit"": ""DUT_DECIMAL_FEET"",
                ""elements"": [ { ""id"": 1, ""class"": ""ProjectInfo"", ""name"": ""Plan"" },
                    { ""id"": 3, ""class"": ""Wall"", ""name"": ""Wall"", ""category"": ""Walls"", ""box"": [0, 0, 0, 1, 1, 1] } ] }"), Models.NewFolder());

            Assert.False(File.Exists(output + "plan/json/scene0.json"));
            // topbottom records the element count as text, here 0.
            Assert.Equal("0", (string)JObject.Parse(File.ReadAllText(output + "plan/data/config/plan/plan.json"))["topbottom"]);
        }
    }
}
