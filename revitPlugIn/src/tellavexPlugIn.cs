/*
 * A Revit application entry point that does nothing at startup or shutdown and reports success for
 * both. It also has the same resources.json reader as the about window, though nothing in this
 * class calls it.
 */
using System.IO;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Newtonsoft.Json;

namespace revitPlugIn
{
	[Transaction(TransactionMode.Manual)]
	public class tellavexPlugIn : IExternalApplication
	{
		private string path;

		public Result OnShutdown(UIControlledApplication application)
		{
			return Result.Succeeded;
		}

		public Result OnStartup(UIControlledApplication application)
		{
			return Result.Succeeded;
		}

		public resources parseResourcesJson(string jsonPath)
		{
			StreamReader streamReader = new StreamReader(jsonPath);
			string json = streamReader.ReadToEnd();
			streamReader.Close();
			return JsonConvert.DeserializeObject<resources>(json);
		}
	}
}
