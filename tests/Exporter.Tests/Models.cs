using System;
using System.IO;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

// ExportCommand is one shared instance, so the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Exporter.Tests
{
    /// <summary>
    /// The stand-in's model files, a new folder for each test's output, and the export run as the
    /// example runs it.
    /// </summary>
    static class Models
    {
        public static Document Open(string name)
        {
            return new Application().OpenDocumentFile(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "models", name));
        }

        public static Document OpenText(string json)
        {
            string file = Path.Combine(NewFolder(), "model.json");
            File.WriteAllText(file, json);
            return new Application().OpenDocumentFile(file);
        }

        public static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "exporter-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>
        /// Runs Execute with output to &lt;folder&gt;/out and the settings changed by the caller;
        /// returns the output directory, which the model's output paths start with.
        /// </summary>
        public static string Export(Document doc, string folder, Action<ExportCommand> settings = null)
        {
            ExportCommand command = ExportCommand.Instance;
            ModelExport.Instance.txtPath = folder + "/out";
            command.units = 1;
            command.schedule = 1;
            command.compress = false;
            command.locationType = 1;
            command.drawing = 0;
            command.isInstance = 0;
            command.checkedListDrawing = null;
            settings?.Invoke(command);
            command.Execute(doc, string.Empty);
            return command.outDirectory;
        }
    }
}
