/*
 * Exports every schedule in a Revit document with ViewSchedule.Export, each named after the
 * schedule, into the output folder or, when an owner model name is given, into its Models
 * subfolder.
 */
using System.Collections.Generic;
using System.Linq;


using Autodesk.Revit.DB;

namespace Exporter
{
    class ExportSchedule
    {
        public void get_Schedule(Document doc, string outputpath, string OwnerModel)
        {
            string savePath1 = outputpath;

            List<Element> eList = new List<Element>();
            FilteredElementCollector fec = new FilteredElementCollector(doc);
            fec.OfCategory(BuiltInCategory.OST_Schedules);
            eList = fec.ToList();

            foreach (var v in eList)
            {
                // The cast throws if the category collector returns anything that is not a
                // ViewSchedule.
                ViewSchedule vsch = (ViewSchedule)v;

                if (OwnerModel != "" && OwnerModel != null)
                {
                    savePath1 = outputpath + "\\Models\\" + OwnerModel;
                }

                //导出schedule
                vsch.Export(savePath1, v.Name, new ViewScheduleExportOptions());
            }
        }
    }
}
