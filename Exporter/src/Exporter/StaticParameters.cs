using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Exporter
{
    /// <summary>
    /// The elements of the workset being read, grouped by category name.
    /// </summary>
    public static class StaticParameters
    {
        public static Dictionary<string, List<Element>> componentsIdAndInfo = new Dictionary<string, List<Element>>();

        public static void SaveRevitData(Document doc, HashSet<Element> elements, List<Element> allelements)
        {
            componentsIdAndInfo = elements.GroupBy(e => e.Category.Name).ToDictionary(g => g.Key, g => g.ToList());
        }

        /// <summary>
        /// A unique id without its dashes, for use inside dash-separated ids.
        /// </summary>
        public static string IfcToUnique(string uniqueId)
        {
            return uniqueId.Replace("-", "");
        }
    }
}
