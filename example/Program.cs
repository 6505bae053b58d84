// Does Revit's part for the add-in, and no more: opens a model file through the Revit stand-in,
// sets the export settings as the add-in's settings window does, and runs the export through an
// external event. Everything is written under the run folder, the output folder being "out" in it.
// Usage: example <model.json> <run folder> [schedule 0|1] [compress 0|1] [locationType 1-3] [drawings 0|1]
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Exporter;
using revitPlugIn;

namespace example
{
    class Program
    {
        static void Main(string[] args)
        {
            Document doc = new Application().OpenDocumentFile(Path.GetFullPath(args[0]));
            Directory.CreateDirectory(args[1]);
            Environment.CurrentDirectory = args[1];

            ModelExport.Instance.txtPath = "out";
            ExportCommand command = ExportCommand.Instance;
            command.units = 1;
            command.schedule = args.Length > 2 ? int.Parse(args[2]) : 1;
            command.compress = args.Length > 3 && args[3] == "1";
            command.locationType = args.Length > 4 ? int.Parse(args[4]) : 1;
            if (args.Length > 5 && args[5] == "1")
            {
                // Every sheet is checked, as in the settings window's sheet list.
                command.drawing = 1;
                command.checkedListDrawing = new FilteredElementCollector(doc).OfClass(typeof(ViewSheet)).Cast<View>().ToList();
            }

            ExecuteEventHandler handler = new ExecuteEventHandler("export");
            handler.ExecuteAction = app => command.Execute(doc, string.Empty);
            ExternalEvent.Create(handler).Raise();

            foreach (string file in Directory.GetFiles(".", "*", SearchOption.AllDirectories).OrderBy(f => f))
            {
                Console.WriteLine(file);
            }
            Console.WriteLine("maxCount " + command.maxCount);
            Console.WriteLine("maxCountInstance " + command.maxCountInstance);
        }
    }
}
