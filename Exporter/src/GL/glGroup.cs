/*
 * Builds a group node from a Revit element: its integer id and name, the parent's glid (null at
 * the root), a type looked up from the category id, its parameters and an empty child list. level
 * is not set here.
 */
using _4DTranscoding;
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace GL
{
    public class glGroup
    {
        public int id;
        public string glid;
        public string pGlid;
        public string name;
        public int level;
        public glElementType eleType;
        public List<Exporter.glParameter> paras;
        public List<glGroup> glChildEles;

        public glGroup(Element e, glGroup pGroup, string glId)
        {
            id = e.Id.IntegerValue;
            name = e.Name;
            if (pGroup != null)
                pGlid = pGroup.glid;
            else
                pGlid = null;
            glid = glId;
            eleType = Process.Instance.getElementType(e.Category.Id.IntegerValue);

            paras = Exporter.ExportCommand.Instance.getElementParameters(e);

            glChildEles = new List<glGroup>();
        }
    }
}
