/*
 * Drives the export of one Revit document through a lazily created singleton whose public fields
 * act as shared settings, set by the caller before Execute runs. Execute works out the output
 * folder, fills dicRevitFileInfoList through parseRevitFileInfo, takes progress totals from
 * BIMDataExporter.exportbim and, when asked, runs the drawing export. The private helpers read
 * level elevations, build a six-number location list, pick or duplicate 3D views, write JSON
 * configuration files, zip or copy output folders and fingerprint files. outDirectory, OutPutpath
 * and modelName are read by several methods to build paths, so they must be set before those
 * methods run.
 */
using System;
using System.IO;
using System.Text;

using Autodesk.Revit.DB;
using Newtonsoft.Json.Linq;
using Autodesk.Revit.DB.Structure;
using System.Drawing.Imaging;
using OutPut;
using System.Collections.Generic;
using System.Security.Cryptography;
using Autodesk.Revit.DB.Analysis;
using ICSharpCode.SharpZipLib.Zip;
using GL;
using File = System.IO.File;
using log4net;
using System.Linq;

namespace Exporter
{
    public partial class ExportCommand
    {
        /// <summary>
        /// Guards the one-time creation of instance in the Instance getter.
        /// </summary>
        private static object locker = new object();
        /// <summary>
        /// Holds the single shared object; it stays null until Instance is first read.
        /// </summary>
        private static ExportCommand instance;
        // 路径
        public string OutPutpath;

        // lod
        public int level;

        // 进度条最大值
        public int maxCount;

        // 精度
        public double units;

        // 图元类型
        public int element;

        // 写出类型
        public int writetype;

        // 转换方式
        public int exporttype;

        // 数据库类型
        public int dbtype;
        public string lodOutput;
        public int spaceManagent;
        public int roomManagent;
        public int isLastViews;
        public int visualStyle;
        public int inputFileType;
        public int zGrid;
        public int viewStyle;
        /// <summary>
        /// Execute runs plugin_Drawing.DrawingExport when this is 1 or when drawingTranscoding is
        /// true.
        /// </summary>
        public int drawing = 0;

        /// <summary>
        /// Replaced with a new dictionary on each parseRevitFileInfo call, so entries from an
        /// earlier document do not carry over.
        /// </summary>
        public Dictionary<string, string> dicRevitFileInfoList;
        public int idType;
        public string revitFileInfoJsonPath;

        public int parametric;
        public string familyName;

        public int locationType;
        public int vertexNormal;
        public int isExportLines;
        public string masterModelName;
        public int customizedModule;
        public bool drawingTranscoding = false;
        public bool compress;
        /// <summary>
        /// Execute sets or extends this path and always appends a backslash; WriteRevitFileJson
        /// joins modelName straight onto it without a separator.
        /// </summary>
        public string outDirectory;
        /// <summary>
        /// Execute stores the master document path here, or doc.PathName when no master path is
        /// given.
        /// </summary>
        public string finallyFileName;
        public string modelName;
        public string oneViewPathDb;
        public List<View> checkedListDrawing;
        public bool isPlugInFirstView;
        public bool isPlugIn;
        public List<ElementId> plugInCheckedId;
        public int isInstance;
        /// <summary>
        /// Set by Execute from the maxCountInstance entry of the BIM export result, as maxCount is
        /// set from its maxCount entry.
        /// </summary>
        public int maxCountInstance;
        public bool saveModelFile = true;
        public int dbTreeType;
        public int dbPropertyType;
        public int schedule;
        /// <summary>
        /// Raised through OnValueChanged; handlers receive this command as the sender.
        /// </summary>
        public event ValueChangedEventHandler ValueChanged;
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the object exists, and
        /// the inner test stops a second thread that also saw null from building a second object
        /// after the first one leaves the lock.
        /// </summary>
        public static ExportCommand Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (locker)
                    {
                        if (instance == null)
                        {
                            instance = new ExportCommand();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Creates the data\config\temp folder under the current OutPutpath, then replaces
        /// OutPutpath with outDirectory and returns it. The order matters: the folder is made under
        /// the old value, and only afterwards does OutPutpath point at outDirectory.
        /// CreateDirectory also makes any missing parents, so data and data\config come into being
        /// too.
        /// </summary>
        public string pluginExecute(Document doc)
        {
            string tempPath = OutPutpath + @"\data\config\temp";
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            OutPutpath = outDirectory;

            return OutPutpath;
        }
        /// <summary>
        /// Resolves the output folder, records file info, reads progress totals from the BIM export
        /// and optionally exports drawings. With a non-empty MasterDocumentPathName, outDirectory
        /// is taken as already set by the caller.
        /// </summary>
        public void Execute(Document doc, string MasterDocumentPathName)
        {
            if (MasterDocumentPathName == string.Empty)
            {
                MasterDocumentPathName = doc.PathName;
                // The last backslash-separated segment of the document path names a folder under
                // txtPath: txtPath "E:\out" and PathName "D:\proj\A.rvt" give "E:\out\A.rvt\". An
                // unsaved document has an empty PathName, so the segment is empty and the result
                // is txtPath followed by two backslashes.
                outDirectory = ModelExport.Instance.txtPath + @"\" + MasterDocumentPathName.Split('\\')[MasterDocumentPathName.Split('\\').Length - 1] + @"\";
            }
            finallyFileName = MasterDocumentPathName;
            // Appended on every call, so the path always ends in a separator, and in two
            // backslashes when the folder was built in the branch above.
            outDirectory = outDirectory + @"\";
            // The folder is created only when compress is set; otherwise nothing in this method
            // creates it.
            if (compress)
            {
                if (!Directory.Exists(outDirectory))
                {
                    Directory.CreateDirectory(outDirectory);
                }
            }
            // Rebuilds dicRevitFileInfoList for this document before the BIM export starts.
            parseRevitFileInfo(doc);
            Dictionary<string, string> dicBIM = BIMDataExporter.exportbim(doc);
            // Both keys must be in the returned map, or the indexer throws KeyNotFoundException
            // before any totals are set.
            Console.WriteLine("Bim进度条参数*****************" + dicBIM["maxCount"]);
            Console.WriteLine("Bim进度条参数*****************" + dicBIM["maxCountInstance"]);
            // Convert.ToInt32 gives 0 for a null value and throws FormatException on text that is
            // not an integer, such as "12.5".
            maxCount = Convert.ToInt32(dicBIM["maxCount"]);
            maxCountInstance = Convert.ToInt32(dicBIM["maxCountInstance"]);
            // Any exception from the drawing export is caught and printed, so it does not end
            // Execute; failures in the earlier steps still propagate to the caller.
            if (drawing == 1 || drawingTranscoding)
            {
                try
                {
                    plugin_Drawing.DrawingExport(doc, this);
                }
                catch (Exception e)
                {
                    Console.WriteLine("Drawing导出错误:" + e);
                }
            }
        }

        public void changeIsInit()
        {

        }

        /// <summary>
        /// Maps each level's name to its ProjectElevation, converted with ToString under the
        /// current culture, so the decimal separator follows the machine's settings. Dictionary.Add
        /// throws ArgumentException if two levels return the same name.
        /// </summary>
        private Dictionary<string, string> getLevelElevation(Document doc)
        {
            Dictionary<string, string> nameElevation = new Dictionary<string, string>();

            ICollection<Element> levels = new FilteredElementCollector(doc).OfCategory(BuiltInCategory.OST_Levels).ToElements();
            foreach (Level l in levels)
            {
                nameElevation.Add(l.Name, l.ProjectElevation.ToString());
            }
            return nameElevation;
        }

        /// <summary>
        /// Appends location values to the caller's locationPoint without clearing it first, so
        /// existing entries stay in front. Type 2 and any value other than 1 or 3 append six zeros.
        /// </summary>
        private void GetSharedLocation(Document doc, int type, ref List<double> locationPoint, ElementId baseId, string assemblyPath)
        {
            // Type 1 takes coordinates from a base point. Six zeros are added only when the
            // document has no BasePoint at all; otherwise getProjectBasePoint has already appended
            // up to four values per matched point, or none when the parameter names are in neither
            // English nor Chinese.
            if (type == 1)
            {
                BasePoint projectBasepoint = getProjectBasePoint(doc, ref locationPoint);
                if (projectBasepoint == null)
                {
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                }
            }
            else
            {
                if (type == 2)
                {
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                    locationPoint.Add(0);
                }
                else
                {
                    if (type == 3)
                    {
                        // Type 3 first writes modelConfig.json and config.json with the document
                        // title and the literal text number, so those files are written even for a
                        // linked document; an IO failure there stops the location from being
                        // appended.
                        RevitFileInfoBean r = new RevitFileInfoBean();
                        r.name = doc.Title;
                        r.number = "number";
                        List<RevitFileInfoBean> rList = new List<RevitFileInfoBean>();
                        rList.Add(r);
                        WriteRevitFileJson(rList);
                        // For a linked document, baseId is looked up in the same document as a
                        // link instance; if it is not one, the identity transform yields
                        // translation 0,0,0. The translation is appended as returned, in Revit
                        // internal units (feet), followed by three zeros.
                        if (doc.IsLinked)
                        {
                            RevitLinkInstance instance = doc.GetElement(baseId) as RevitLinkInstance;
                            if (instance == null)
                            {
                                Transform globalTrans = Transform.Identity;
                                LOG.Debug("Transform WriteTo:" + globalTrans.Translation.X.ToString() + "**" + globalTrans.Translation.Y.ToString()
                                + "**" + globalTrans.Translation.Z.ToString());
                                locationPoint.Add(globalTrans.Translation.X);
                                locationPoint.Add(globalTrans.Translation.Y);
                                locationPoint.Add(globalTrans.Translation.Z);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                            }
                            else
                            {
                                Transform globalTrans = instance.GetTotalTransform();
                                LOG.Debug("Transform WriteTo:" + globalTrans.Translation.X.ToString() + "**" + globalTrans.Translation.Y.ToString()
                                + "**" + globalTrans.Translation.Z.ToString());
                                locationPoint.Add(globalTrans.Translation.X);
                                locationPoint.Add(globalTrans.Translation.Y);
                                locationPoint.Add(globalTrans.Translation.Z);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                            }

                        }
                        else
                        {
                            // Only this cloud branch divides by 3.280839895013123, the number of
                            // feet in a metre (1 / 0.3048), turning internal feet into metres: a
                            // translation X of 32.808398950131 ft becomes 10.0. The last three
                            // values stay zero.
                            if (doc.IsModelInCloud) 
                            {
                                Transform globalTrans = doc.ActiveProjectLocation.GetTotalTransform();
                                LOG.Debug("Transform X:" + globalTrans.Translation.X.ToString() + "Y:" + globalTrans.Translation.Y.ToString()
                               + "Z:" + globalTrans.Translation.Z.ToString());
                                LOG.Debug("Transform WriteTo:" + (globalTrans.Translation.X / 3.280839895013123).ToString() + "**" + globalTrans.Translation.Y.ToString()
                                 + "**" + globalTrans.Translation.Z.ToString());
                                locationPoint.Add(globalTrans.Translation.X / 3.280839895013123);
                                locationPoint.Add(globalTrans.Translation.Y / 3.280839895013123);
                                locationPoint.Add(globalTrans.Translation.Z / 3.280839895013123);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                            }
                            else
                            {
                                // A local, unlinked file gets six zeros and a log entry instead of
                                // its project location.
                                LOG.Debug("Transform None");
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                                locationPoint.Add(0);
                            }

                        }
                    }
                    else
                    {
                        locationPoint.Add(0);
                        locationPoint.Add(0);
                        locationPoint.Add(0);
                        locationPoint.Add(0);
                        locationPoint.Add(0);
                        locationPoint.Add(0);
                    }
                }
            }
        }
        /// <summary>
        /// Scans every BasePoint. Each one with IsShared set has its N/S, E/W, elevation and
        /// true-north angle parameters appended, matched by English or Chinese display name, and is
        /// kept as the result; of the other points only the last one seen is kept. Values follow
        /// the ParameterSet iteration order, not the order of the tests, and AsDouble gives them in
        /// Revit internal units.
        /// </summary>
        private BasePoint getProjectBasePoint(Document doc, ref List<double> locationPoint)
        {
            ICollection<Element> coll = new FilteredElementCollector(doc).OfClass(typeof(BasePoint)).ToElements();
            BasePoint projectBasePoint = null;
            BasePoint surveyPoint = null;
            foreach (Element q in coll)
            {
                if (((BasePoint)q).IsShared)
                {
                    ParameterSet ps = q.Parameters;
                    foreach (Parameter pp in ps)
                    {
                        if (pp.Definition.Name.Equals("N/S") || pp.Definition.Name.Equals("北/南坐标"))
                        {
                            locationPoint.Add(pp.AsDouble());
                        }
                        if (pp.Definition.Name.Equals("E/W") || pp.Definition.Name.Equals("东/西坐标"))
                        {
                            locationPoint.Add(pp.AsDouble());
                        }
                        if (pp.Definition.Name.Equals("EL") || pp.Definition.Name.Equals("标高"))
                        {
                            locationPoint.Add(pp.AsDouble());
                        }
                        if (pp.Definition.Name.Equals("Angle to True North") || pp.Definition.Name.Equals("到正北方向的角"))
                        {
                            locationPoint.Add(pp.AsDouble());
                        }
                    }
                    projectBasePoint = (BasePoint)q;

                }
                else
                {
                    surveyPoint = (BasePoint)q;
                }
            }

            // Falls back to the non-shared point only when no shared one was found, appending its
            // values the same way. The method returns null only when the document has no BasePoint
            // elements.
            if (projectBasePoint == null && surveyPoint != null)
            {
                ParameterSet ps = surveyPoint.Parameters;
                foreach (Parameter pp in ps)
                {
                    if (pp.Definition.Name.Equals("N/S") || pp.Definition.Name.Equals("北/南坐标"))
                    {
                        locationPoint.Add(pp.AsDouble());
                    }
                    if (pp.Definition.Name.Equals("E/W") || pp.Definition.Name.Equals("东/西坐标"))
                    {
                        locationPoint.Add(pp.AsDouble());
                    }
                    if (pp.Definition.Name.Equals("EL") || pp.Definition.Name.Equals("标高"))
                    {
                        locationPoint.Add(pp.AsDouble());
                    }
                    if (pp.Definition.Name.Equals("Angle to True North") || pp.Definition.Name.Equals("到正北方向的角"))
                    {
                        locationPoint.Add(pp.AsDouble());
                    }
                }
                return surveyPoint;
            }
            else
            {
                return projectBasePoint;
            }
        }

        /// <summary>
        /// Builds a new dictionary of file facts. isMaster is "0" for a linked document and "1"
        /// otherwise. When doc.IsComplete() holds, Status is "1" and Name and Number come from
        /// BimDataModel_GetName_GetNumber; otherwise Name and Number are "default" and Status is
        /// "0".
        /// </summary>
        public void parseRevitFileInfo(Document doc)
        {
            dicRevitFileInfoList = new Dictionary<string, string>();
            dicRevitFileInfoList.Add("Title", doc.Title);
            dicRevitFileInfoList.Add("isMaster", doc.IsLinked ? "0" : "1");
            if (doc.IsComplete())
            {
                string name; string number;
                BimDataModel_GetName_GetNumber(doc, out name, out number);
                dicRevitFileInfoList.Add("Name", name);
                dicRevitFileInfoList.Add("Number", number);
                dicRevitFileInfoList.Add("Status", "1");
            }
            else
            {
                dicRevitFileInfoList.Add("Name", "default");
                dicRevitFileInfoList.Add("Number", "default");
                dicRevitFileInfoList.Add("Status", "0");
            }
            // A null project GUID is replaced by the values from Project_BuiltBy_GetGuid_GetType;
            // otherwise TypeName is the literal text name.
            string Guid = Utils.GetProjectGuid(doc);
            if (Guid == null)
            {
                Project_BuiltBy_GetGuid_GetType(doc, out string guid, out string type);
                dicRevitFileInfoList.Add("Guid", guid);
                dicRevitFileInfoList.Add("TypeName", type);
            }
            else
            {
                dicRevitFileInfoList.Add("Guid", Guid);
                dicRevitFileInfoList.Add("TypeName", "name");
                Console.WriteLine("Guid" + Guid);
            }
            // UnitSymbol and DecimalSymbol are added only for the four unit strings tested below,
            // and any other string leaves both keys out, so readers must not assume they exist.
            // Feet take both values from Project_UnitSystem_GetDecimal, while the metric units use
            // their own name and "1".
            string unit = Utils.GetUnitsToStr(doc);
            if (unit == "feet")
            {
                Project_UnitSystem_GetDecimal(doc, out string unitSymbol, out string decimalSymbol);
                dicRevitFileInfoList.Add("UnitSymbol", unitSymbol);
                dicRevitFileInfoList.Add("DecimalSymbol", decimalSymbol);
            }
            else if (unit == "centimeters")
            {
                dicRevitFileInfoList.Add("UnitSymbol", "centimeters");
                dicRevitFileInfoList.Add("DecimalSymbol", "1");
            }
            else if (unit == "meters")
            {
                dicRevitFileInfoList.Add("UnitSymbol", "meters");
                dicRevitFileInfoList.Add("DecimalSymbol", "1");
            }
            else if (unit == "millimeters")
            {
                dicRevitFileInfoList.Add("UnitSymbol", "millimeters");
                dicRevitFileInfoList.Add("DecimalSymbol", "1");
            }
            String revitkey;
            // Uses the active view's name when it has a VIEW_NAME parameter, otherwise the
            // document title; a linked or background document has no active view.
            revitkey = doc.ActiveView != null && doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_NAME) != null ? doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_NAME).AsString() : doc.Title;
            Console.WriteLine("RevitKey" + revitkey);
            dicRevitFileInfoList.Add("RevitKey", revitkey);
            // ModelCount receives the document title, not a count.
            dicRevitFileInfoList.Add("ModelCount", doc.Title);
        }

        /// <summary>
        /// Writes the same name/number pairs twice: to modelName\json\modelConfig.json under
        /// outDirectory with lowercase keys, and to data\config\config.json under OutPutpath with
        /// capitalised keys. FileMode.Create truncates an existing file, so each call replaces both
        /// files.
        /// </summary>
        public void WriteRevitFileJson(List<RevitFileInfoBean> list)
        {
            Console.WriteLine("写出RevitFile模型信息");
            Newtonsoft.Json.Linq.JArray jsonA = new Newtonsoft.Json.Linq.JArray();
            foreach (RevitFileInfoBean re in list)
            {
                JObject jo = new JObject();
                jo.Add("name", re.name);
                jo.Add("number", re.number);
                jsonA.Add(jo);
            }
            // outDirectory must end in a separator because modelName is joined without one;
            // "E:\out\A.rvt\" with modelName "A" gives "E:\out\A.rvt\A\json".
            string createFileJsonPath = outDirectory + modelName + "\\json";
            if (!Directory.Exists(createFileJsonPath))
            {
                Directory.CreateDirectory(createFileJsonPath);
            }
            using (FileStream modelConfigFile = new FileStream(createFileJsonPath + "\\modelConfig.json", FileMode.Create, FileAccess.Write))
            {
                string str = Newtonsoft.Json.JsonConvert.SerializeObject(jsonA, Newtonsoft.Json.Formatting.Indented);
                byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(str);
                modelConfigFile.Write(bytes, 0, bytes.Length);
                modelConfigFile.Flush();
                modelConfigFile.Close();
            }
            // Only the json folder is created in this method; the data\config folder under
            // OutPutpath must already exist (pluginExecute creates it for the OutPutpath value it
            // sees), or FileStream throws DirectoryNotFoundException.
            using (FileStream needsoftwarejson = new FileStream(OutPutpath + @"\data\config\config.json", FileMode.Create, FileAccess.Write))
            {
                Newtonsoft.Json.Linq.JArray jsonsoftware = new Newtonsoft.Json.Linq.JArray();
                foreach (RevitFileInfoBean re in list)
                {
                    JObject jo = new JObject();
                    jo.Add("Name", re.name);
                    jo.Add("Number", re.number);
                    jsonsoftware.Add(jo);
                }
                string str = Newtonsoft.Json.JsonConvert.SerializeObject(jsonsoftware, Newtonsoft.Json.Formatting.Indented);
                byte[] bytes = Encoding.GetEncoding("UTF-8").GetBytes(str);
                needsoftwarejson.Write(bytes, 0, bytes.Length);
                needsoftwarejson.Flush();
                needsoftwarejson.Close();
            }
        }
        /// <summary>
        /// Picks an orthographic, non-template 3D view. It tries the first name containing filter,
        /// then a default "{3D}"/"三维" view, and otherwise duplicates a coordination view or the
        /// first 3D view; null when there is none.
        /// </summary>
        private ElementId get_3Dview(Document doc, String filter)
        {
            // Candidates are non-template, non-perspective 3D view instances, in collector order.
            ICollection<Element> cameras = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                .Cast<View3D>().Where(q => q.IsTemplate == false && q.IsPerspective == false).ToList<Element>();

            if (filter != null)
            {
                // The first candidate whose name contains filter wins; a null filter skips this
                // step.
                List<View3D> matching = cameras.Where(q => q.Name.Contains(filter)).Cast<View3D>().ToList();
                if (matching.Count > 0)
                {
                    View3D view3D = matching.ElementAt(0);
                    return view3D.Id;
                }
            }
            if (cameras != null)
            {
                View3D view3D = (View3D)cameras.FirstOrDefault(q => q.Name.Contains("{3D}") || q.Name.Contains("三维"));
                if (view3D != null)
                {
                    return view3D.Id;
                }
                View3D coordinate = (View3D)cameras.FirstOrDefault(q => q.Name.Contains("Coordinate") || q.Name.Contains("协调"));
                if (coordinate != null)
                {
                    // The first 3D view template whose name contains the fixed marker text is
                    // applied to the copy; with none, InvalidElementId is assigned, which leaves
                    // the copy without a template.
                    ICollection<Element> viewTemplates = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                        .Cast<View3D>().Where(q => q.IsTemplate == true).ToList<Element>();
                    ElementId viewTemplateId = ElementId.InvalidElementId;
                    foreach (Element e in viewTemplates)
                    {
                        if (e.Name.Contains("HOK"))
                        {
                            viewTemplateId = e.Id;
                            break;
                        }
                    }
                    // Duplicate changes the document, so this path needs an open transaction, and
                    // each call that reaches it adds one more view to the document.
                    ElementId view = coordinate.Duplicate(ViewDuplicateOption.WithDetailing);
                    ((View3D)doc.GetElement(view)).ViewTemplateId = viewTemplateId;
                    return view;
                }
                else
                {
                    // With no coordination view the first candidate is copied; with no candidate
                    // there is no view to walk.
                    View3D view = cameras.Cast<View3D>().FirstOrDefault();
                    if (view == null)
                    {
                        return null;
                    }
                    ICollection<Element> viewTemplates = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                        .Cast<View3D>().Where(q => q.IsTemplate == true).ToList<Element>();
                    ElementId viewTemplateId = ElementId.InvalidElementId;
                    foreach (Element e in viewTemplates)
                    {
                        if (e.Name.Contains("HOK"))
                        {
                            viewTemplateId = e.Id;
                            break;
                        }
                    }
                    ElementId viewDuplicateId = view.Duplicate(ViewDuplicateOption.WithDetailing);
                    ((View3D)doc.GetElement(viewDuplicateId)).ViewTemplateId = viewTemplateId;

                    return viewDuplicateId;
                }
            }

            return null;
        }
        /// <summary>
        /// Returns every orthographic, non-template 3D view. If no default 3D view exists, one view
        /// is duplicated first and the list is collected again so it includes the copy. With no
        /// such view the list is empty.
        /// </summary>
        private List<ElementId> get_All3Dview(Document doc)
        {
            ICollection<Element> cameras = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                .Cast<View3D>().Where(q => q.IsTemplate == false && q.IsPerspective == false).ToList<Element>();

            if (cameras != null)
            {
                // When a default 3D view exists, every candidate id is returned and the document
                // is left unchanged.
                View3D view3D = (View3D)cameras.FirstOrDefault(q => q.Name.Contains("{3D}") || q.Name.Contains("三维"));
                LOG.Debug("    WriteLine  " + doc.Title + view3D);
                if (view3D != null)
                {
                    List<ElementId> cameraList = new List<ElementId>();
                    foreach (Element e in cameras)
                    {
                        if (e.Id.IntegerValue != ElementId.InvalidElementId.IntegerValue)
                        {
                            cameraList.Add(e.Id);
                        }
                    }

                    return cameraList;
                }
                View3D coordinate = (View3D)cameras.FirstOrDefault(q => q.Name.Contains("Coordinate") || q.Name.Contains("协调"));
                if (coordinate != null)
                {
                    ICollection<Element> viewTemplates = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                        .Cast<View3D>().Where(q => q.IsTemplate == true).ToList<Element>();
                    ElementId viewTemplateId = ElementId.InvalidElementId;
                    foreach (Element e in viewTemplates)
                    {
                        if (e.Name.Contains("HOK"))
                        {
                            viewTemplateId = e.Id;
                            break;
                        }
                    }
                    // Like the same step in get_3Dview, this duplication needs an open
                    // transaction.
                    ElementId view = coordinate.Duplicate(ViewDuplicateOption.WithDetailing);
                    ((View3D)doc.GetElement(view)).ViewTemplateId = viewTemplateId;
                    List<ElementId> cameraList = new List<ElementId>();
                    ICollection<Element> cameracopy = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                  .Cast<View3D>().Where(q => q.IsTemplate == false && q.IsPerspective == false).ToList<Element>();
                    foreach (Element e in cameracopy)
                    {
                        if (e.Id.IntegerValue != ElementId.InvalidElementId.IntegerValue)
                        {
                            cameraList.Add(e.Id);
                        }

                    }
                    return cameraList;
                }
                else
                {
                    View3D view = cameras.Cast<View3D>().FirstOrDefault();
                    if (view == null)
                    {
                        return new List<ElementId>();
                    }
                    ICollection<Element> viewTemplates = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                        .Cast<View3D>().Where(q => q.IsTemplate == true).ToList<Element>();
                    ElementId viewTemplateId = ElementId.InvalidElementId;
                    foreach (Element e in viewTemplates)
                    {
                        if (e.Name.Contains("HOK"))
                        {
                            viewTemplateId = e.Id;
                            break;
                        }
                    }
                    ElementId viewDuplicateId = view.Duplicate(ViewDuplicateOption.WithDetailing);
                    ((View3D)doc.GetElement(viewDuplicateId)).ViewTemplateId = viewTemplateId;
                    ICollection<Element> cameracopy = new FilteredElementCollector(doc).WhereElementIsNotElementType().OfClass(typeof(View3D))
                .Cast<View3D>().Where(q => q.IsTemplate == false && q.IsPerspective == false).ToList<Element>();
                    List<ElementId> cameraList = new List<ElementId>();
                    foreach (Element e in cameracopy)
                    {
                        if (e.Id.IntegerValue != ElementId.InvalidElementId.IntegerValue)
                        {
                            cameraList.Add(e.Id);
                        }
                    }
                    return cameraList;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing when no handler is attached, because the null-conditional call skips
        /// Invoke.
        /// </summary>
        public void OnValueChanged(ValueEventArgs e)
        {
            ValueChanged?.Invoke(this, e);
        }
        public ValueEventArgs valueEventArgs;
        public int customizedModule_Zennolin;


        /// <summary>
        /// Returns the full path of the executing assembly file, including its file name;
        /// writeSoftwareJson expects a path of this kind to contain Exporter.dll.
        /// </summary>
        private string GetAssemblyPath()
        {
            return System.Reflection.Assembly.GetExecutingAssembly().Location;
        }


        public void ExecuteNext(string NeedModelPath = null)
        {

        }


        /// <summary>
        /// Zips the folder FileToZip into ZippedFile, and File.Create overwrites an existing
        /// archive. Finish writes the central directory, so it must run before Close.
        /// </summary>
        private void CreateZipFile(string FileToZip, string ZippedFile)
        {
            ZipOutputStream s = new ZipOutputStream(File.Create(ZippedFile));
            Compress(FileToZip, s, "");
            s.Finish();
            s.Close();
        }
        /// <summary>
        /// Recursively adds FileToZip's files, then its subfolders, with the folder's own name as
        /// the entry root. For a folder E:\out\model holding a.txt and geo\b.bin, the entries are
        /// model/a.txt and model/geo/b.bin, because CleanName turns backslashes into forward
        /// slashes. Empty folders add no entry.
        /// </summary>
        private void Compress(string FileToZip, ZipOutputStream s, string ParentPath)
        {
            DirectoryInfo d = new DirectoryInfo(FileToZip);
            string ZipPath = ParentPath + Path.GetFileName(FileToZip);
            foreach (FileInfo file in d.GetFiles())
            {
                ZipEntry entry = new ZipEntry(ZipEntry.CleanName(ZipPath + "\\" + file.Name));
                // Keeps the file's last-write time as the entry time instead of the time of
                // zipping.
                entry.DateTime = file.LastWriteTime;
                s.PutNextEntry(entry);
                using (FileStream fs = file.OpenRead())
                {
                    fs.CopyTo(s);
                }
                s.CloseEntry();
            }
            foreach (DirectoryInfo folder in d.GetDirectories())
            {
                Compress(folder.FullName, s, ZipPath + "\\");
            }
        }


        /// <summary>
        /// Writes a JSON object with the assembly folder, model name, JSON folder path, maxCount
        /// text and units to data/config/&lt;name&gt;/&lt;name&gt;.json under outDirectory. That
        /// folder must already exist, or FileStream throws DirectoryNotFoundException.
        /// </summary>
        private static void writeSoftwareJson(string outDirectory, string assemblyPath, string needmodelName, string maxCount, double units)
        {


            LOG.Debug("组件记录key生成");




            // Cuts the path just before Exporter.dll: C:\Tools\Bin\Exporter.dll gives
            // C:\Tools\Bin\, written below as C:/Tools/Bin/. If the text is absent, IndexOf gives
            // -1 and Substring throws ArgumentOutOfRangeException.
            string fullPath = assemblyPath.Substring(0, assemblyPath.IndexOf("Exporter.dll"));
            JObject jo = new JObject();
            jo.Add("path", fullPath.Replace(@"\", @"/"));
            jo.Add("modelName", needmodelName);
            jo.Add("kkkkk", "KEY_PLACEHOLDER");
            jo.Add("pathjson", outDirectory + @"/json");
            jo.Add("topbottom", maxCount);
            jo.Add("volume", units);
            string needConfigFileName = outDirectory + @"/data/config/" + needmodelName + "/" + needmodelName + ".json";
            // The old file is deleted first because OpenOrCreate does not truncate; without this
            // step, a shorter new text would leave the tail of the old one after it.
            if (File.Exists(needConfigFileName))
            {
                File.Delete(needConfigFileName);
            }

            using (FileStream downloadjson = new FileStream(needConfigFileName, FileMode.OpenOrCreate, FileAccess.Write))
            {
                string str = Newtonsoft.Json.JsonConvert.SerializeObject(jo, Newtonsoft.Json.Formatting.Indented);
                byte[] bytedownload = Encoding.GetEncoding("UTF-8").GetBytes(str);
                downloadjson.Write(bytedownload, 0, bytedownload.Length);
                downloadjson.Flush();
                downloadjson.Close();
            }
        }


        /// <summary>
        /// With compress, the zip is named after inDir's folder and placed in
        /// Path.GetDirectoryName(outDir). For inDir E:\tmp\model, outDir E:\dest\ gives
        /// E:\dest\model.zip, but outDir E:\dest gives E:\model.zip. Without compress, the folder
        /// is copied to outDir\model through copyDirectory.
        /// </summary>
        private void copyFile(String inDir, String outDir, bool compress)
        {
            if (compress)
            {
                CreateZipFile(inDir, Path.GetDirectoryName(outDir) + '\\' + Path.GetFileName(inDir) + ".zip");
            }
            else
            {
                copyDirectory(inDir, outDir + '\\' + Path.GetFileName(inDir));
            }
        }
        /// <summary>
        /// Fingerprints a file by hashing 255-byte blocks with GetMD5Hash, putting &amp;&amp;&amp;
        /// after each block hash, and hashing that UTF-8 text again; two blocks give the hash of
        /// h1&amp;&amp;&amp;h2&amp;&amp;&amp;. Any exception is swallowed and the empty string is
        /// returned.
        /// </summary>
        private string GetHash(string tempPath)
        {
            string hash = string.Empty;
            string digest = string.Empty;
            int num = 1;
            byte[] b = new byte[255];
            try
            {
                FileInfo f = new FileInfo(tempPath);
                FileStream fs = f.OpenRead();
                fs.Seek(0, SeekOrigin.Begin);
                // Each block hashes the whole 255-byte buffer, so a short last block also includes
                // bytes left over from the block before it.
                while (fs.Read(b, 0, b.Length) > 0)
                {
                    hash += GetMD5Hash(b);
                    hash += "&&&";
                    // Reading stops after the first block whose first byte is zero, at end of
                    // file, or after 10000 blocks (2,550,000 bytes), since num is compared before
                    // it is incremented.
                    if (b[0] == 0)
                    {
                        break;
                    }
                    b[0] = 0;
                    if (num++ == 10000)
                        break;
                }
                digest = GetMD5Hash(Encoding.UTF8.GetBytes(hash));
                fs.Close();
            }
            catch (Exception e)
            {

            }
            return digest;
        }
        /// <summary>
        /// Returns 0 for any document.
        /// </summary>
        private static double FileSize(Document m_document)
        {
            return 0;
        }
    }
}
