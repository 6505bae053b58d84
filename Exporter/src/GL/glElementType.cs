using Autodesk.Revit.DB;
using GL;

namespace GL
{
    /// <summary>
    /// An element's kind: its category id and that category's built-in name, when it has one.
    /// </summary>
    public class glElementType
    {
        public int id;
        public string name;
    }
}

namespace _4DTranscoding
{
    public class Process
    {
        private static Process instance;

        public static Process Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Process();
                }
                return instance;
            }
        }

        public glElementType getElementType(int categoryId)
        {
            return new glElementType { id = categoryId, name = System.Enum.GetName(typeof(BuiltInCategory), categoryId) };
        }
    }
}
