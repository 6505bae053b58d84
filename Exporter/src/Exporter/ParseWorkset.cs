/*
 * Builds a flat list of workset tree nodes for a Revit document. Each user workset adds a type 2
 * node, followed at once by one type 3 child node per key of StaticParameters.componentsIdAndInfo.
 * That dictionary is read right after SaveRevitData is called with the workset's elements, so the
 * two calls must stay in this order. Each child node lists its elements by unique id.
 */
using GL;
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using log4net;
using Autodesk.Revit.DB;

namespace Exporter
{
    class ParseWorkset
    {
        public List<glWorkset> getWorkset(Autodesk.Revit.DB.Document revitDoc)
        {
            // The document's hash code is the prefix of every node id and parent id built here and
            // in getWorksetElements.
            var documentId = revitDoc.GetHashCode();
            //获取所有的工作集
            var worksets = new FilteredWorksetCollector(revitDoc).OfKind(WorksetKind.UserWorkset).ToWorksets();
            var gls = new List<glWorkset>();
            // top stays 1 for every workset. level is 0 for the workset node and becomes 1 for its
            // children through ++level.
            var top = 1;
            foreach (var fl in worksets)//每个工作集
            {
                var level = 0;
                glWorkset glw = new glWorkset();

                glw.id = documentId + "-workset-" + fl.Id.IntegerValue;
                glw.name = fl.Name;
                glw.rfid = "";
                // Every workset node points to the same parent id ending in "-file-1", so they all
                // sit under one file node.
                glw.parent = documentId + "-file-" + "1";
                glw.top = top;
                glw.type = 2;
                glw.level = level;
                gls.Add(glw);

                // Type nodes are appended right after their workset node, so the list order is
                // each workset followed by its children.
                getWorksetElements(revitDoc, fl.Id, glw, ++level, gls);
            }
            return gls;
        }

        public void getWorksetElements(Document document, WorksetId worksetId, glWorkset rootWorkset, int level, List<glWorkset> worksets)
        {
            List<Element> allelements = new FilteredElementCollector(document).WherePasses(new ElementWorksetFilter(worksetId)).ToList();

            var idContainer = new HashSet<Element>();//HashSet包含，保证不重复

            // 按构件类型归类
            foreach (Element element in allelements)
            {
                // Elements with no category, or whose category name contains "插入", are left out of
                // idContainer, but they stay in allelements, which is passed along too.
                if (element.Category == null || element.Category.Name.Contains("插入"))
                    continue;
                idContainer.Add(element);
            }

            StaticParameters.SaveRevitData(document, idContainer, allelements);

            foreach (var typeName in StaticParameters.componentsIdAndInfo.Keys.ToList()) // 便利构件内的物体
            {
                // The type name's string hash goes into bimtypeId. The type name itself also
                // appears in the id, so names with equal hashes still get different ids.
                string bimtypeId = document.GetHashCode() + "-" + typeName.GetHashCode();
                glWorkset _workset = new glWorkset()
                {
                    id = rootWorkset.id + "-" + typeName + "-" + bimtypeId,
                    type = 3,
                    level = level,
                    rfid = "workset-" + typeName + "-" + bimtypeId,
                    name = typeName,
                    parent = rootWorkset.id,
                };
                worksets.Add(_workset);

                var ifcElementList = StaticParameters.componentsIdAndInfo[typeName];
                foreach (var ifcElement in ifcElementList)
                {
                    // The converted id goes into id and rfid, while the key-value pair keeps the
                    // element's raw UniqueId.
                    var uniqueformat = StaticParameters.IfcToUnique(ifcElement.UniqueId);
                    glWorksetElement ele = new glWorksetElement();
                    ele.id = _workset.id + "-element-" + uniqueformat;
                    ele.rfid = "element-" + uniqueformat;
                    glDictionary guid_keyvalue = new glDictionary();
                    guid_keyvalue.key = "uniqueId";
                    guid_keyvalue.value = ifcElement.UniqueId;
                    ele.uniqueId = guid_keyvalue;
                    _workset.elements.Add(ele);
                }
            }
        }
    }
}
