/*
 * Holds one exported document's title and its spaces, both filled by the constructor; elements, a
 * map from string to int to instance, is left unassigned.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Exporter;

namespace GL
{
    public class glDocument
    {
        public Dictionary<string, Dictionary<int, MyInstance>> elements;
        public string fileName;
        public List<glSpace> spaces;
        
        public glDocument(string DocumentTitle)
        {
            fileName = DocumentTitle;
            spaces = new List<glSpace>();
        }

        public void addElement(MyInstance me)
        {
            
        }
    }
}
