/*
 * Writes a MyInstance tree into a glScene: it resets the shared static counter and scene, then
 * starts writeInstance at the root with no parent. Because both are static, each call replaces the
 * state left by the previous one.
 */
using System.Security.Cryptography;
using Newtonsoft.Json;
using GL;
using Autodesk.Revit.Attributes;


namespace Exporter
{
    public partial class ExportScene
    {
        static int counter = 0;
        static glScene scene;
        public static void write(MyInstance ins, glScene s)
        {
            counter = 0;
            scene = s;
            writeInstance(ins, null, 0);
        }
    }
}
