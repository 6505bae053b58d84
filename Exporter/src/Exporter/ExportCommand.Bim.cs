using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Autodesk.Revit.DB;
using GL;
using log4net;

namespace Exporter
{
    public partial class ExportCommand
    {
        private static readonly ILog LOG = LogManager.GetLogger(typeof(ExportCommand));

        private void BimDataModel_GetName_GetNumber(Document doc, out string name, out string number)
        {
            name = doc.ProjectInformation.Name;
            number = doc.ProjectInformation.Number;
        }

        /// <summary>
        /// The project information's unique id, and its building name as the type.
        /// </summary>
        private void Project_BuiltBy_GetGuid_GetType(Document doc, out string guid, out string type)
        {
            guid = doc.ProjectInformation.UniqueId;
            type = doc.ProjectInformation.BuildingName;
        }

        /// <summary>
        /// The project's unit system (IMPERIAL or METRIC) and its decimal symbol (Dot or Comma).
        /// </summary>
        private void Project_UnitSystem_GetDecimal(Document doc, out string unitSymbol, out string decimalSymbol)
        {
            unitSymbol = doc.DisplayUnitSystem.ToString();
            decimalSymbol = doc.GetUnits().DecimalSymbol.ToString();
        }

        /// <summary>
        /// The MD5 digest of the bytes as 32 lowercase hex digits.
        /// </summary>
        private static string GetMD5Hash(byte[] bytes)
        {
            using (MD5 md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(bytes)).Replace("-", "").ToLower();
            }
        }

        /// <summary>
        /// Copies the folder's files and subfolders into to, replacing files of the same name.
        /// </summary>
        private void copyDirectory(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)), true);
            }
            foreach (string folder in Directory.GetDirectories(from))
            {
                copyDirectory(folder, Path.Combine(to, Path.GetFileName(folder)));
            }
        }

        public List<glParameter> getElementParameters(Element element)
        {
            List<glParameter> parameters = new List<glParameter>();
            foreach (Parameter parameter in element.Parameters)
            {
                glParameter glParameter = new glParameter(parameter);
                glParameter.Name = parameter.Definition.Name;
                glParameter.StorageType = parameter.StorageType;
                glParameter.Value = parameter.StorageType == StorageType.String ? (object)parameter.AsString() : parameter.AsDouble();
                parameters.Add(glParameter);
            }
            return parameters;
        }

        /// <summary>
        /// The model export of Execute, run with ExportCommand's settings.
        /// </summary>
        public static class BIMDataExporter
        {
            /// <summary>
            /// Walks the model's 3D view into scene JSON and metadata.json, then writes the schedules
            /// (schedule 1), the software JSON and, with compress, the zipped model folder. Returns
            /// "maxCount", the elements exported, and "maxCountInstance", the nodes written.
            /// </summary>
            public static Dictionary<string, string> exportbim(Document doc)
            {
                ExportCommand command = ExportCommand.Instance;
                string name = Path.GetFileNameWithoutExtension(doc.Title);
                // Everything below is written into the model's folder <outDirectory><modelName>.
                command.modelName = name;
                // The output folder typed into the settings window is the path pluginExecute starts from.
                command.OutPutpath = ModelExport.Instance.txtPath;
                command.pluginExecute(doc);
                Directory.CreateDirectory(command.outDirectory + command.modelName + "/data/config/" + name);

                customer custom = new customer();
                custom.M_document = doc;
                custom.outPath = command.outDirectory;
                custom.units = command.units;
                custom.visualStyle = command.visualStyle;
                custom.spaceManagent = command.spaceManagent;
                custom.roomManagent = command.roomManagent;
                custom.isInstance = command.isInstance;
                custom.modelName = command.modelName;
                custom.finallyFileName = command.finallyFileName;
                custom.dicRevitFileInfoList = command.dicRevitFileInfoList;
                custom.customizedModule = command.customizedModule;
                custom.levelNameElevation = command.getLevelElevation(doc);
                List<double> locationPoint = new List<double>();
                command.GetSharedLocation(doc, command.locationType, ref locationPoint, ElementId.InvalidElementId, command.GetAssemblyPath());
                custom.locationPoint = locationPoint;
                custom.modelWorksetLists = new ParseWorkset().getWorkset(doc);

                // The view to walk is picked first, so that a copy made for it is among the views.
                ElementId viewId = command.get_3Dview(doc, null);
                List<ElementId> views = command.get_All3Dview(doc);
                // A model without a 3D view has nothing to walk: it writes no scene and counts 0.
                custom.viewName = viewId == null ? null : doc.GetElement(viewId).Name;
                ExportContext context = new ExportContext(doc, new ExportOptions(), views, viewId, command.finallyFileName,
                    command.maxCount, command.visualStyle, custom, custom.levelNameElevation, command.spaceManagent, command.roomManagent);
                if (viewId != null)
                {
                    new CustomExporter(doc, context).Export((View)doc.GetElement(viewId));
                }

                if (command.schedule == 1)
                {
                    new ExportSchedule().get_Schedule(doc, command.outDirectory + command.modelName, null);
                }
                int maxCount = context.list_m_rootInstance.Values.Sum(root => root.children.Count);
                int maxCountInstance = context.list_M_scene.Values.Sum(scene => scene.nodes.Count);
                writeSoftwareJson(command.outDirectory + command.modelName, command.GetAssemblyPath(), name, maxCount.ToString(), command.units);
                if (command.compress)
                {
                    command.copyFile(command.outDirectory + command.modelName, command.outDirectory, true);
                }
                Dictionary<string, string> totals = new Dictionary<string, string>();
                totals.Add("maxCount", maxCount.ToString());
                totals.Add("maxCountInstance", maxCountInstance.ToString());
                return totals;
            }
        }
    }
}
