/*
 * Holds the settings and collected data for exporting one Revit document: output path, level of
 * detail, precision, type switches, file info, location values, level elevations, and lists of
 * groups, worksets and project-info properties. Many members share names with fields of
 * ExportCommand. The export method has an empty body, so no value here is read or changed by the
 * shown code.
 */
using Autodesk.Revit.DB;
using GL;
using OutPut;
using System.Collections.Generic;

namespace Exporter
{
    public class customer
    {
        private Document m_document;
        /// <summary>
        /// Exposes m_document through a plain get/set pair with no checks.
        /// </summary>
        public Document M_document { get { return m_document; } set { m_document = value; } }
        public int lod { get; set; }
        public ExportOptions ExportOptions { get; set; }
        public string outPath { get; set; }

        public int maxCount { get; set; }

        public double units { get; set; }

        public int element { get; set; }

        public int writetype { get; set; }

        public int exporttype { get; set; }

        public int dbtype { get; set; }
        internal string lodOutput;
        internal int spaceManagent;
        internal int roomManagent;
        internal int isLastViews;
        internal int visualStyle;
        internal int inputFileType;
        internal int zGrid;
        internal int viewStyle;

        public string finallyFileName;
        internal string modelName;

        internal Dictionary<string, string> dicRevitFileInfoList;
        internal int idType;
        public List<double> locationPoint { get; set; }
        public int vertexNormal { get; set; }
        internal List<string> listRevitId_Parametric;
        internal Dictionary<string, string> levelNameElevation;
        internal string masterModelName;
        internal string viewName;


        public bool isPlugIn;
        internal int isInstance;
        internal int customizedModule;
        /// <summary>
        /// Only the list fields from here on start as empty lists; the other reference fields stay
        /// null until assigned.
        /// </summary>
        internal List<int> retainElementIds = new List<int>();

        internal List<glGroup> modelGroupLists = new List<glGroup>();
        internal List<glWorkset> modelWorksetLists = new List<glWorkset>();
        internal List<model_property> sqlpropertyList_ProjectInfo = new List<model_property>();
        public int dbTreeType;
        public int dbPropertyType;
        public customer()
        {
        }

        public void export(Document doc, List<ElementId> listUnUseElementId, ElementId NeedModelId)
        {

        }

    }
}
