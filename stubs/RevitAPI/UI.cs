// Stand-in for Revit's API (Autodesk.Revit.UI and .Attributes): the command, application and
// external event interfaces through which Revit starts the add-in.
using System;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual
    }

    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}

namespace Autodesk.Revit.DB
{
    public class ElementSet
    {
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Succeeded
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalEventHandler
    {
        void Execute(UIApplication app);
        string GetName();
    }

    public class UIControlledApplication
    {
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }

    public class UIApplication
    {
        public UIApplication(Application application)
        {
            Application = application;
        }

        public Application Application { get; }

        // The document opened last is the active one.
        public UIDocument ActiveUIDocument
        {
            get { return new UIDocument(Application.Documents.documents.LastOrDefault()); }
        }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    /// <summary>
    /// Raise runs the handler at once with the running session, where Revit would run it when
    /// it is next idle.
    /// </summary>
    public class ExternalEvent
    {
        private readonly IExternalEventHandler handler;

        private ExternalEvent(IExternalEventHandler handler)
        {
            this.handler = handler;
        }

        public static ExternalEvent Create(IExternalEventHandler handler)
        {
            return new ExternalEvent(handler);
        }

        public void Raise()
        {
            handler.Execute(new UIApplication(Application.current));
        }
    }
}

// Namespaces that the code imports and uses nothing of: one type each, so that they exist.
namespace Autodesk.Revit.DB.Structure
{
    public enum StructuralType
    {
    }
}

namespace Autodesk.Revit.DB.Analysis
{
    public class AnalysisDisplayStyle
    {
    }
}

namespace Autodesk.Revit.DB.Visual
{
    public class Asset
    {
    }
}

namespace Autodesk.Revit.DB.Architecture
{
    public class Room
    {
    }
}

namespace Autodesk.Revit.DB.Mechanical
{
    public class Duct
    {
    }
}

namespace Autodesk.Revit.DB.Plumbing
{
    public class Pipe
    {
    }
}

namespace Autodesk.Revit.DB.Electrical
{
    public class Wire
    {
    }
}

namespace Autodesk.Revit.Creation
{
    public class FamilyItemFactory
    {
    }
}

namespace Autodesk.Revit.Exceptions
{
    public class InvalidOperationException : System.InvalidOperationException
    {
    }
}
