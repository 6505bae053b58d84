using System;
using System.Text;

namespace GL
{
    /// <summary>
    /// Settings and results shared by one export run: a preset centre, the names written to the
    /// metadata file and the centre lines collected for every model.
    /// </summary>
    public class RvtProcessor
    {
        private static RvtProcessor instance;
        public static double[] centerPoint;
        public static string hasPositionName = "hasPosition";
        public static string outputPath;
        public static string hub;
        public static string project;
        public static string fileName;
        public StringBuilder Doc_centerpos = new StringBuilder();

        public static RvtProcessor Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RvtProcessor();
                }
                return instance;
            }
        }
    }

    public static class BimGis
    {
        public static void Say(string message)
        {
            Console.WriteLine(message);
        }
    }
}
