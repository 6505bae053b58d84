/*
 * Checks drawing export. A full export with drawing set to 1 writes each selected sheet as a .dwg
 * named by its sheet number, ending in a six-line tag block. ExportDrawing writes a single view
 * under Models/<owner>, and Encode rewrites Chinese characters. An unregistered program has no
 * registry key.
 */
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using Xunit;

namespace Exporter.Tests
{
    public class DrawingTests
    {
        [Fact]
        public void ExecuteWithDrawingsExportsTheNumberedSheetsWithTheirTagBlock()
        {
            Document doc = Models.Open("house.json");
            string folder = Models.NewFolder();
            string output = Models.Export(doc, folder, command =>
            {
                command.drawing = 1;
                command.checkedListDrawing = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<View>().ToList();
            });

            // The verbatim string keeps both backslashes. Sheets are files directly in the house
            // folder whose names begin with this prefix, so the backslashes are part of the file
            // name, not folders.
            string drawings = @"drawings\\";
            Assert.Equal(new[] { "A101.dwg", "A102.dwg" }, Directory.GetFiles(output + "house").Select(f => Path.GetFileName(f))
                .Where(f => f.StartsWith(drawings)).Select(f => f.Substring(drawings.Length)).OrderBy(f => f));
            foreach (string sheet in new[] { "A101@Ground Floor", "A102@First Floor" })
            {
                // Substring(0, 4) takes the sheet number, for example A101 from "A101@Ground
                // Floor"; the full number@name text is what the tag block must carry.
                string[] lines = File.ReadAllLines(output + @"house/drawings\\" + sheet.Substring(0, 4) + ".dwg");
                Assert.Equal(new[] { "", "$EXTENADDRESSPOINT", "tag=$EXTENTADDRESS", "CATEGORY=" + (int)BuiltInCategory.OST_Sheets, "SheetNameNumber=" + sheet, " " },
                    lines.Skip(lines.Length - 6));
            }
        }

        [Fact]
        public void ExportDwgWritesTheViewUnderItsOwnerModel()
        {
            Document doc = Models.Open("house.json");
            string folder = Models.NewFolder();

            // Element 61 of house.json is the view whose file comes out as First Floor.dwg under
            // Models\owner.
            Assert.True(new ExportDrawing().exportDWG(doc, (View)doc.GetElement(new ElementId(61)), folder + "/d", "owner"));
            Assert.True(File.Exists(folder + @"/d\Models\owner\First Floor.dwg"));
        }

        [Fact]
        public void EncodeWritesEachChineseCharacterAsYAndANumber()
        {
            // The ASCII part "A-" is kept, and 中 becomes "-y-" followed by a number.
            Assert.Equal("A-y-50014924", new ExportDrawing().Encode("A-中"));
        }

        [Fact]
        public void AnApplicationThatIsNotRegisteredHasNoKey()
        {
            Assert.Null(new cadAbout().GetRegistryKey("NoSuchApplication.exe"));
        }
    }
}
