// Stand-in for Revit's API (Autodesk.Revit.DB): the custom export walk, its nodes, and the export
// options of DWG and schedule exports.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public enum RenderNodeAction
    {
        Proceed,
        Skip
    }

    public interface IExportContext
    {
        bool Start();
        void Finish();
        bool IsCanceled();
        RenderNodeAction OnViewBegin(ViewNode node);
        void OnViewEnd(ElementId elementId);
        RenderNodeAction OnElementBegin(ElementId elementId);
        void OnElementEnd(ElementId elementId);
        RenderNodeAction OnLinkBegin(LinkNode node);
        void OnLinkEnd(LinkNode node);
    }

    public interface IModelExportContext : IExportContext
    {
    }

    public interface IPhotoRenderContext : IExportContext
    {
    }

    public class ViewNode
    {
        internal ViewNode(ElementId viewId)
        {
            ViewId = viewId;
        }

        public ElementId ViewId { get; }
    }

    public class LinkNode
    {
        private readonly RevitLinkInstance instance;

        internal LinkNode(RevitLinkInstance instance)
        {
            this.instance = instance;
        }

        public Document GetDocument()
        {
            return instance.GetLinkDocument();
        }

        public Transform GetTransform()
        {
            return instance.GetTotalTransform();
        }
    }

    public class PolymeshTopology
    {
    }

    public class MaterialNode
    {
    }

    public class CurveNode
    {
    }

    public class PointNode
    {
    }

    public class PolylineNode
    {
    }

    /// <summary>
    /// Walks a view's document in Revit's order: Start, OnViewBegin, for each element
    /// OnElementBegin and OnElementEnd (links with OnLinkBegin, their elements, OnLinkEnd),
    /// OnViewEnd, Finish. End calls come whether or not the begin call skipped.
    /// </summary>
    public class CustomExporter
    {
        private readonly Document document;
        private readonly IExportContext context;

        public CustomExporter(Document document, IExportContext context)
        {
            this.document = document;
            this.context = context;
        }

        public void Export(View view)
        {
            if (!context.Start())
            {
                return;
            }
            if (context.OnViewBegin(new ViewNode(view.Id)) == RenderNodeAction.Proceed)
            {
                Walk(document);
            }
            context.OnViewEnd(view.Id);
            context.Finish();
        }

        private void Walk(Document walked)
        {
            foreach (Element element in walked.elements.ToArray())
            {
                if (context.IsCanceled())
                {
                    return;
                }
                if (element is RevitLinkInstance link)
                {
                    LinkNode node = new LinkNode(link);
                    if (context.OnLinkBegin(node) == RenderNodeAction.Proceed)
                    {
                        Walk(node.GetDocument());
                    }
                    context.OnLinkEnd(node);
                }
                else if (!(element is View))
                {
                    context.OnElementBegin(element.Id);
                    context.OnElementEnd(element.Id);
                }
            }
        }
    }

    public class ExportLayerTable : Dictionary<string, string>
    {
    }

    public class DWGExportOptions
    {
        private ExportLayerTable layerTable = new ExportLayerTable();

        public ExportLayerTable GetExportLayerTable()
        {
            return layerTable;
        }

        public void SetExportLayerTable(ExportLayerTable layerTable)
        {
            this.layerTable = layerTable;
        }
    }

    public class ViewScheduleExportOptions
    {
    }
}
