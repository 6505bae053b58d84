/*
 * Tests how the shared ExportCommand records a model's file information, including defaults for an
 * incomplete linked model. They also check how ParseWorkset lists worksets with their categories,
 * and how ExportSchedule writes each schedule as a tab-separated file.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GL;
using Xunit;

namespace Exporter.Tests
{
    public class ModelInfoTests
    {
        private static readonly string[] keys = { "Title", "isMaster", "Name", "Number", "Status", "Guid", "TypeName", "UnitSymbol", "DecimalSymbol", "RevitKey", "ModelCount" };

        [Fact]
        public void FileInfoOfAFeetAndAMillimetreModel()
        {
            ExportCommand command = ExportCommand.Instance;
            command.parseRevitFileInfo(Models.Open("house.json"));
            // The first dictionary is kept by reference across the second parse, so the test
            // relies on parseRevitFileInfo assigning a new dictionary instead of refilling the old
            // one.
            Dictionary<string, string> feet = command.dicRevitFileInfoList;
            command.parseRevitFileInfo(Models.Open("office.json"));
            Dictionary<string, string> millimetres = command.dicRevitFileInfoList;

            Assert.Equal(new[] { "house.rvt", "1", "House", "P-001", "1", "house.rvt-00000001", "Main House", "IMPERIAL", "Dot", "{3D}", "house.rvt" },
                keys.Select(k => feet[k]));
            Assert.Equal(new[] { "office.rvt", "1", "Office", "P-002", "1", "7c9e6679-7425-40de-944b-e07fc1f90ae7", "name", "millimeters", "1", "Coordinate", "office.rvt" },
                keys.Select(k => millimetres[k]));
        }

        [Fact]
        public void AnIncompleteMetreModelIsRecordedWithDefaults()
        {
            ExportCommand command = ExportCommand.Instance;
            command.parseRevitFileInfo(Models.OpenText(@"{ ""title"": ""part.rvt"", ""linked"": true, ""complete"": false, ""lengthUnit"": ""DUT_METERS"",
                ""elements"": [ { ""id"": 1, ""class"": ""ProjectInfo"", ""name"": ""Part"" }, { ""id"": 2, ""class"": ""View3D"", ""name"": ""{3D}"" } ] }"));

            // A linked, incomplete model gives isMaster and Status 0, "default" for Name and
            // Number, and "meters" as the unit symbol of DUT_METERS.
            Assert.Equal(new[] { "part.rvt", "0", "default", "default", "0", "meters", "1", "part.rvt" },
                new[] { "Title", "isMaster", "Name", "Number", "Status", "UnitSymbol", "DecimalSymbol", "RevitKey" }.Select(k => command.dicRevitFileInfoList[k]));
        }

        [Fact]
        public void EachWorksetIsFollowedByItsCategories()
        {
            List<glWorkset> worksets = new ParseWorkset().getWorkset(Models.Open("house.json"));

            // Type 2 entries are worksets and each is followed by type 3 entries for the
            // categories of its elements.
            Assert.Equal(new[] { "2 Shell", "3 Levels", "3 Grids", "3 Walls", "2 Interior", "3 Walls" }, worksets.Select(w => w.type + " " + w.name));
            // Each category's parent is the id of the nearest workset listed before it.
            Assert.All(worksets.Where(w => w.type == 3), w => Assert.Equal(worksets.Last(p => p.type == 2 && worksets.IndexOf(p) < worksets.IndexOf(w)).id, w.parent));
            Assert.Equal(new[] { 0, 2, 1, 2, 0, 1 }, worksets.Select(w => w.elements.Count));
            // The last Walls category, under Interior, holds element 42 (hex 2a); its id ends in
            // "-element-" plus the title and hex digits with no dash.
            Assert.Equal("house.rvt-0000002a", worksets[5].elements[0].uniqueId.value);
            Assert.EndsWith("-element-house.rvt0000002a", worksets[5].elements[0].id);
        }

        [Fact]
        public void EachScheduleIsWrittenToAFileOfItsName()
        {
            string folder = Models.NewFolder();
            // Files land under folder + "/s\Models\owner\", with the schedule's name as the file
            // name and no extension.
            new ExportSchedule().get_Schedule(Models.Open("house.json"), folder + "/s", "owner");

            // A header of field names, then one tab-separated row per element in model order.
            Assert.Equal(new[] { "Name\tLength", "Wall South\t30", "Wall North\t30", "Partition\t18" }, File.ReadAllLines(folder + @"/s\Models\owner\Wall Schedule"));
            Assert.Equal(new[] { "Name\tElevation", "Level 1\t0", "Level 2\t10" }, File.ReadAllLines(folder + @"/s\Models\owner\Level Schedule"));
        }
    }
}
