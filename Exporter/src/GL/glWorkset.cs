/*
 * Models a tree of workset nodes, each holding parameters, child nodes and element entries, and
 * each entry carries an id, an rfid and a key-value unique id.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using Exporter;

namespace GL
{
    public class glWorkset
    {
        public string id;
        public string glid;
        public string pGlid;
        public string name;
        public int level;
        public glElementType eleType;
        //其他属性和参数
        public List<glParameter> paras;

        public List<glWorkset> glChildEles;
        public string rfid;
        public string parent;
        public int top;
        public int type;
        /// <summary>
        /// The initializer runs for both constructors, so elements is never null after
        /// construction.
        /// </summary>
        public List<glWorksetElement> elements = new List<glWorksetElement>();

        public glWorkset()
        {
            paras = new List<glParameter>();
            glChildEles = new List<glWorkset>();
        }

        /// <summary>
        /// Builds a node from a Revit element, using the element's integer id as id. A parent
        /// passes on its glid as pGlid and sets level one deeper, so a root is 0 and its child is
        /// 1; the remaining fields keep their defaults.
        /// </summary>
        public glWorkset(Element ele, glWorkset parent, string Glid)
        {
            id = ele.Id.IntegerValue.ToString();
            glid = Glid;
            if(parent != null)
            {
                pGlid = parent.glid;
                level = parent.level + 1;
            }
            else
            {
                level = 0;
            }
            paras = new List<glParameter>();
            glChildEles = new List<glWorkset>();
        }
    }

    /// <summary>
    /// One element under a workset's type entry.
    /// </summary>
    public class glWorksetElement
    {
        public string id;
        public string rfid;
        public glDictionary uniqueId;
    }

    public class glDictionary
    {
        public string key;
        public string value;
    }
}
