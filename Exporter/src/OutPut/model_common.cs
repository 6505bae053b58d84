using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace OutPut
{
    /// <summary>
    /// A drawing row: the sheet number, and the file name and subfolder that the drawing is to be
    /// kept under when they are not the sheet number's own.
    /// </summary>
    public class model_drawing
    {
        public string DRAWING_NAME { get; set; }
        public string FILE_NAME { get; set; }
        public string FOLDER { get; set; }
    }

    /// <summary>
    /// The document and the sheets that the drawing export works on.
    /// </summary>
    public static class model_robot
    {
        public static Document doc;
        public static List<ViewSheet> viewSheets;
    }

    public static class model_common
    {
        private static List<model_drawing> drawings = new List<model_drawing>();

        /// <summary>
        /// One row a sheet of the list, its DRAWING_NAME the sheet number. The rows are kept for
        /// checkByFilename.
        /// </summary>
        public static List<T> GetModelList<T>(Document doc, List<View> views, string filter, string id, int ftid, bool ypx, int level) where T : model_drawing, new()
        {
            List<T> rows = views.OfType<ViewSheet>().Select(sheet => new T { DRAWING_NAME = sheet.SheetNumber }).ToList();
            drawings = rows.Cast<model_drawing>().ToList();
            return rows;
        }

        public static ICollection<string> GetDistinctList(Document doc, List<Element> elements)
        {
            return elements.Select(e => e.Category.Name).Distinct().ToList();
        }

        /// <summary>
        /// Whether a drawing row names another file name for the DWG file, and that name.
        /// </summary>
        public static bool checkByFilename(string file, string kind, out string name)
        {
            model_drawing row = drawings.FirstOrDefault(d => !string.IsNullOrEmpty(d.FILE_NAME) && file.EndsWith("\\" + d.DRAWING_NAME.ToLower() + ".dwg"));
            name = row == null ? null : row.FILE_NAME;
            return row != null;
        }

        /// <summary>
        /// Exports the sheet to savePath with a layer a category of the elements, and gives the
        /// file written.
        /// </summary>
        public static List<string> dllExportCAD(Document doc, ViewSheet sheet, string savePath, List<Element> elements)
        {
            DWGExportOptions opt;
            ExportLayerTable la;
            OPTION.setDwgExportOption(out opt, out la, sheet, doc, GetDistinctList(doc, elements), null);
            doc.Export(savePath, sheet.SheetNumber + ".dwg", opt);
            return new List<string> { savePath + "\\" + sheet.SheetNumber + ".dwg" };
        }
    }

    public static class OPTION
    {
        /// <summary>
        /// DWG options whose layer table has a layer a category name.
        /// </summary>
        public static void setDwgExportOption(out DWGExportOptions opt, out ExportLayerTable la, View view, Document doc, ICollection<string> categories, ICollection<model_drawing> drawings)
        {
            opt = new DWGExportOptions();
            la = opt.GetExportLayerTable();
            foreach (string category in categories)
            {
                la[category] = category;
            }
            opt.SetExportLayerTable(la);
        }

        /// <summary>
        /// The same options, and the subfolder that the sheet's rows ask for, or "" when none does.
        /// </summary>
        public static void setDwgExportOption(out DWGExportOptions opt, out ExportLayerTable la, View view, Document doc, ICollection<string> categories, ICollection<model_drawing> drawings,
            List<model_drawing> sheetRows, List<model_drawing> rows, string kind, out string folder)
        {
            setDwgExportOption(out opt, out la, view, doc, categories, drawings);
            folder = sheetRows.Select(row => row.FOLDER).FirstOrDefault(f => !string.IsNullOrEmpty(f)) ?? "";
        }
    }

    public static class formatAttributes
    {
    }

    public static class ExportToRCP
    {
    }
}

namespace com.autodesk.model.sql
{
    /// <summary>
    /// The namespace that TreeTables.cs imports; nothing of it is used.
    /// </summary>
    internal static class model_sql
    {
    }
}
