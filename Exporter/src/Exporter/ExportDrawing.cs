using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using OutPut;
using Autodesk.Revit.DB;
using Microsoft.Win32;

namespace Exporter
{
    public class ExportDrawing
    {
        /// <summary>
        /// Exports each numbered sheet in model_robot.viewSheets to DWG. When other documents are
        /// open, each one that has a different path triggers a further tagged CAD export per sheet.
        /// </summary>
        public void get_Drawing_view(Document doc, List<View> flist, string savePath
            , string id, int ftid, bool ypx, string jsonFilename, int csPoint, Dictionary<string, string> dic)
        {
            List<model_drawing> md_list = model_common.GetModelList<model_drawing>(doc, flist, "", id, ftid, ypx, 0);

            foreach (ViewSheet v in model_robot.viewSheets)
            {
                // The sheet number becomes the file name, so sheets without one are skipped.
                if (v.SheetNumber == null)
                {
                    continue;
                }
                exportDwg_view(doc, md_list, savePath, v, null);
            }

            DocumentSet doc_set = model_robot.doc.Application.Documents;
            // A size of 1 means only this document is open, so there is nothing more to export.
            if (doc_set.Size != 1)
            {
                foreach (Document doc1 in doc_set)
                {
                    if (doc1.PathName != doc.PathName)
                    {
                        List<Element> eList = new List<Element>();
                        List<string> flist1 = new List<string>();
                        foreach (ViewSheet v in model_robot.viewSheets)
                        {
                            if (v.SheetNumber == null)
                            {
                                continue;
                            }

                            FilteredElementCollector fec = new FilteredElementCollector(doc);
                            fec.OfCategory(BuiltInCategory.OST_ProjectBasePoint);
                            ICollection<ElementId> eIds = fec.ToElementIds();
                            eList = new List<Element>();
                            // First() throws if the document has no project base point, so one
                            // must exist.
                            Element basePoint = doc.GetElement(eIds.First());
                            // Tags the base point with csPoint, so csPoint 7 gives "dwgId:7".
                            // Setting a parameter needs an open transaction.
                            basePoint.get_Parameter(BuiltInParameter.BASEPOINT_SUNPATH_PARAM).Set("dwgId:" + csPoint);
                            eList.Add(basePoint);
                            flist1 = model_common.dllExportCAD(doc, v, savePath, eList);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Exports one sheet and retries with default options if no file appears. It then appends a
        /// tag block holding the sheet number and name.
        /// </summary>
        private void exportDwg_view(Document doc, List<OutPut.model_drawing> md_list, string savePath, View fv, ElementType etype)
        {            
            Autodesk.Revit.DB.DWGExportOptions opt;
            ExportLayerTable la;
            string savePath1 = savePath;
            string sheetNumber = ((ViewSheet)fv).SheetNumber;
            List<Element> eList = new List<Element>();
            eList.Add(fv);
            ICollection<OutPut.model_drawing> md1 = md_list.ToList<OutPut.model_drawing>();
            ICollection<string> flist = model_common.GetDistinctList(doc, eList);

            string mdl_fn = "";
            List<OutPut.model_drawing> mdl = md_list.Where(m => m.DRAWING_NAME == sheetNumber).ToList();            
            // This call yields mdl_fn, the subfolder appended to savePath. The next call replaces
            // opt and la.
            OPTION.setDwgExportOption(out opt, out la, fv, doc, flist, md1, mdl, md_list, "DRAWING", out mdl_fn);
            savePath1 = savePath1 + "\\" + mdl_fn;

            OPTION.setDwgExportOption(out opt, out la, fv, doc, flist, md1);
            doc.Export(savePath1,
                            sheetNumber + ".dwg",
                            opt);
            string filename = savePath1 + "\\" + sheetNumber + ".dwg";

            if (!File.Exists(filename))
            {
                // Up to three more exports with default options, stopping as soon as the file
                // exists.
                for (int i = 0; i < 3; i++)
                {
                    opt = new Autodesk.Revit.DB.DWGExportOptions();
                    doc.Export(savePath1, sheetNumber + ".dwg", opt);
                    
                    filename = savePath1 + "\\" + sheetNumber + ".dwg";
                    if (File.Exists(filename))
                    {
                        break;
                    }
                }
            }

            // If every attempt failed, the method returns without writing any tag.
            if (!File.Exists(filename))
            {
                return;
            }

            var drwName = fv.Name;

            Dictionary<string, string> dic = new Dictionary<string, string>();

            //注入编码
            int ftid = (int)BuiltInCategory.OST_Sheets;
            // Joins number and name with "@", for example "A101@Ground Floor".
            dic.Add("SheetNameNumber", sheetNumber + "@" + drwName);
            
            if (model_common.checkByFilename(savePath1.ToLower() + "\\" + (sheetNumber + ".dwg").ToLower(), "DRAWING", out mdl_fn))
            {

                if (fv.LookupParameter("ParentViewId") != null)
                {
                    int vparent_id = fv.LookupParameter("ParentViewId").AsInteger();
                    dic.Add("SheetFacadeId", vparent_id.ToString());
                }

                // The tag goes into the exported DWG before it takes its row's file name.
                writeIdPrefixInfo(
                  doc, ftid, dic,
                  filename
                );

                // Renames the file to mdl_fn in the same folder. File.Move throws if a file with
                // that name already exists.
                File.Move(filename, Path.Combine(Path.GetDirectoryName(filename), mdl_fn));
            }         
            else
            {
                // Rebuilt so that only the sheet name pair is written.
                dic.Clear();

                //注入编码
                dic.Add("SheetNameNumber", sheetNumber + "@" + drwName);
                writeIdPrefixInfo(
                  doc, ftid, dic,
                  filename
                );
            }
        }

        /// <summary>
        /// Appends to the file and never overwrites it. Writes a marker line, the tag line and the
        /// category, then one line of name=value pairs joined by "&amp;", then a line holding a
        /// single space.
        /// </summary>
        private void writeIdPrefixInfo(Document doc, int ftid, Dictionary<string, string> dic, string filename)
        {           
            using (var sww = new StreamWriter(filename, true))
            {
                // 尾部写入开关
                sww.Write(System.Environment.NewLine);
                sww.WriteLine("$EXTENADDRESSPOINT");
                sww.WriteLine("tag=$EXTENTADDRESS");
                sww.WriteLine("CATEGORY=" + ftid.ToString());

                // header where exist
                if (dic != null)
                {
                    string mappingInfo = null;
                    foreach (var i in dic.Keys)
                    {
                        if (i == null)
                            continue;

                        // A key without '=' is paired with its dictionary value. A key containing
                        // '=' supplies both name and value itself, and its dictionary value is
                        // dropped.
                        int k = i.IndexOf('=');
                        if (k == -1)
                        {
                            if (mappingInfo != null)
                                mappingInfo += "&" + i + "=" + dic[i];
                            else
                                mappingInfo = i + "=" + dic[i];
                            continue;
                        }

                        var valuePair = i.Split('=');
                        if (valuePair == null)
                            continue;

                        // Only the first two parts are used, so key "a = b=c" gives "a=b". Line
                        // breaks in the value become spaces.
                        var validName = valuePair[0].Trim();
                        var validValue = valuePair[1].Replace(System.Environment.NewLine, " ").Trim();
                        if (validName == null)
                            continue;

                        if (mappingInfo != null)
                            mappingInfo += "&" + validName + "=" + validValue;
                        else
                            mappingInfo = validName + "=" + validValue;

                    }
                    // No pair line is written when no key produced a pair.
                    if (mappingInfo != null)
                    {
                        sww.WriteLine(mappingInfo);
                    }
                }
                sww.WriteLine(" ");
            }
        }

        /// <summary>
        /// 对序列化完成的字符串编码
        /// </summary>
        /// <param name="origin"></param>
        /// <returns></returns>
        public string Encode(string origin)
        {
            int i;
            int n;
            var s = "";
            foreach (char c in origin)
            {
                n = System.Convert.ToInt32(c);
                if (n >= 0x4E00 && n <= 0x9fa5)
                {
                    var tmp = (n * (0xa66a - 0xb031) + 0x2f2f + 65536).ToString();
                    for (i = 0; i < 5 - tmp.Length; i++)
                        tmp = '0' + tmp;
                    s += ("y" + tmp);
                    continue;
                }
                s += c;
            }
            return s;
        }

        /// <summary>
        /// Returns true only if the DWG exists after exporting. The view name becomes the file
        /// name. When OwnerModel is set, the file goes under Models\OwnerModel below outputpath.
        /// </summary>
        public bool exportDWG(Document doc, View fv, string outputpath, string OwnerModel)
        {
            Autodesk.Revit.DB.DWGExportOptions opt;
            ExportLayerTable la;
            string savePath1 = outputpath;

            List<Element> eList = new List<Element>();
            eList.Add(fv);
            OPTION.setDwgExportOption(out opt, out la, fv, doc, model_common.GetDistinctList(doc, eList), null);

            if (OwnerModel != "" && OwnerModel != null)
            {
                savePath1 = outputpath + "\\Models\\" + OwnerModel;
            }

            doc.Export(savePath1, fv.Name + ".dwg", opt);

            string filename = savePath1 + "\\" + fv.Name + ".dwg";
            if (!File.Exists(filename))
            {
                // Exports three more times with default options. The file's existence is checked
                // only after all three attempts.
                for (int i = 0; i < 3; i++)
                {
                    opt = new DWGExportOptions();
                    doc.Export(savePath1, fv.Name + ".dwg", opt);
                }
            }

            if (!File.Exists(filename))
            {
                return false;
            }
            return true;
        }
    }

    internal class LoadOpts : IFamilyLoadOptions
    {
      //This method is called when Revit finds a family with the same name in the project.
      //It returns a boolean value which specifies whether to proceed with loading the family.
      //The method also has an out boolean parameter, which may be used to specify
      //whether to overwrite the parameter values in the existing family.
      public bool OnFamilyFound(bool familyInUse, out bool overwriteParameterValues)
      {
        // overwrite the parameters. false means not overwrite the parameters.
        overwriteParameterValues = false;
        // return true to overwrite the existing family.
        return true;
      }

      //This method is called when Revit finds that one or more shared type 
      //referenced by the family being loaded already exists in the project. 
      //A shared type includes shared parameter, material type, etc.
      //A boolean value is returned, which specifies whether to proceed with loading the shared type.
      //The source parameter controls which source to take the values of the shared type.
      //The default choice is to use the one in the family.
      //The method also has an out boolean parameter, which may be used to specify
      //whether to overwrite the value of the shared type. 
      public bool OnSharedFamilyFound(Family sharedFamily, bool familyInUse, out FamilySource source,
                                      out bool overwriteParameterValues)
      {
        //use the families in this model instead of using the ones in the family file
        source = FamilySource.Family;
        //cancel the shared types being overwritten
        overwriteParameterValues = false;
        //return true to use the shared type elements in the family file.
        return true;
      }
    }
}
