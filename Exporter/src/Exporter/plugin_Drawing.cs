using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using OutPut;

namespace Exporter
{
    /// <summary>
    /// The drawing export of ExportCommand.Execute.
    /// </summary>
    public static class plugin_Drawing
    {
        /// <summary>
        /// Exports the checked sheets to DWG files with their tag block under
        /// &lt;outDirectory&gt;&lt;modelName&gt;/drawings, then, with drawingTranscoding, the
        /// model's drawing text.
        /// </summary>
        public static void DrawingExport(Document doc, ExportCommand command)
        {
            string folder = command.outDirectory + command.modelName + "/drawings";
            Directory.CreateDirectory(folder);
            model_robot.doc = doc;
            model_robot.viewSheets = command.checkedListDrawing.OfType<ViewSheet>().ToList();
            new ExportDrawing().get_Drawing_view(doc, command.checkedListDrawing, folder, command.modelName, (int)BuiltInCategory.OST_Sheets, false, "", 0, command.dicRevitFileInfoList);
            if (command.drawingTranscoding)
            {
                new DrawingTrans().DrawingTranscoding(command.modelName, command.outDirectory);
            }
        }
    }
}
