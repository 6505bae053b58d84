/*
 * Declares CollectElements, which takes an instance and a string-keyed map of glDocument objects
 * and has an empty body, and an empty static class Dir_geometry that the using static directive
 * brings into scope.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using OutPut;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using static Exporter.Dir_geometry;
using GL;
using System.Windows;
using Autodesk.Revit.DB.Mechanical;

using Autodesk.Revit.DB.Plumbing;
using Autodesk.Revit.UI;
using Newtonsoft.Json.Linq;

namespace Exporter
{
    public class ExportBim
    {
        public static void CollectElements(MyInstance myInstance, Dictionary<string, glDocument> documentDic)
        {

        }

    }

    public static class Dir_geometry
    {
    }
}
