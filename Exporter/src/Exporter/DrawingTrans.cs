/*
 * Rewrites a model name so that ASCII plus signs, parentheses and hyphens become their full-width
 * forms, then builds the path of that model's drawing text file under fullPath\data\<name>\ and
 * prints it; no file is opened or read.
 */
using System;

using System.Xml.Serialization;
using Autodesk.Revit.DB;
using Autodesk.Revit.Creation;
using Autodesk.Revit.DB.Architecture;
using Application = Autodesk.Revit.ApplicationServices.Application;

using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Electrical;
using System.Windows;

using Autodesk.Revit.DB.Mechanical;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Plumbing;


namespace Exporter
{
    class DrawingTrans
    {
        public void DrawingTranscoding(string modelname, string fullPath)
        {
            if (modelname.Contains("+"))
                modelname = modelname.Replace("+", "＋");
            if (modelname.Contains("AC-"))
                modelname = modelname.Replace("AC-", "AC－");
            if (modelname.Contains("("))
                modelname = modelname.Replace("(", "（");
            if (modelname.Contains(")"))
                modelname = modelname.Replace(")", "）");
            // This runs after the AC- step, so every remaining hyphen is converted as well; for
            // example "AC-1(b)" ends up as "AC－1（b）".
            if (modelname.Contains("-"))
                modelname = modelname.Replace("-", "－");


            // 图示文件
            string oldDrawingPath_1 = fullPath + @"\data\" + modelname + "\\" + modelname + ".txt";

            Console.WriteLine("正在转换第" + oldDrawingPath_1 + "个图示文件");
        }
    }
}
