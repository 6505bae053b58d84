// Stand-in for Revit's API (Autodesk.Revit.DB and .ApplicationServices): a model opened from the
// stand-in's own JSON file format, kept in memory, and the collectors that filter it.
//
// Model file: {"title", "pathName", "linked", "inCloud", "complete", "lengthUnit" (a DisplayUnitType
// name), "location" [x,y,z], "worksets": [{"id", "name"}], "elements": [{"id", "class" (Level, Wall,
// Grid, View3D, ViewSheet, ViewSchedule, BasePoint, RevitLinkInstance, ProjectInfo, ...), "name",
// "category", "workset", "parameters": {name: value}, "box": [minX,minY,minZ,maxX,maxY,maxZ],
// "rows": [[cell, ...]], "sheetNumber", "template", "perspective", "link", "offset"}]}.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.ApplicationServices
{
    public class Application
    {
        // The session that external events hand to their handlers.
        internal static Application current;

        public Application()
        {
            current = this;
        }

        public Autodesk.Revit.DB.DocumentSet Documents { get; } = new Autodesk.Revit.DB.DocumentSet();

        public Autodesk.Revit.DB.Document OpenDocumentFile(string filePath)
        {
            Autodesk.Revit.DB.Document document = Autodesk.Revit.DB.Document.Load(this, filePath);
            Documents.documents.Add(document);
            return document;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public class DocumentSet : IEnumerable
    {
        internal readonly List<Document> documents = new List<Document>();

        public int Size
        {
            get { return documents.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return documents.GetEnumerator();
        }
    }

    public class Document
    {
        internal readonly List<Element> elements = new List<Element>();
        private readonly Dictionary<int, Element> byId = new Dictionary<int, Element>();
        internal readonly List<Workset> worksets = new List<Workset>();
        internal string file;
        private JObject model;
        private Units units;

        internal static Document Load(Application application, string filePath)
        {
            Document document = new Document();
            document.Application = application;
            document.file = filePath;
            document.model = JObject.Parse(File.ReadAllText(filePath));
            document.IsLinked = (bool?)document.model["linked"] ?? false;
            document.units = new Units((DisplayUnitType)Enum.Parse(typeof(DisplayUnitType), (string)document.model["lengthUnit"]));
            foreach (JToken workset in document.model["worksets"] ?? new JArray())
            {
                document.worksets.Add(new Workset { Id = new WorksetId((int)workset["id"]), Name = (string)workset["name"], Kind = WorksetKind.UserWorkset });
            }
            foreach (JObject item in document.model["elements"])
            {
                document.Add(item);
            }
            return document;
        }

        internal Element Add(JObject item)
        {
            Type type = typeof(Element).Assembly.GetType("Autodesk.Revit.DB." + (string)item["class"]) ?? typeof(Element);
            Element element = (Element)Activator.CreateInstance(type);
            element.data = item;
            element.Document = this;
            element.Id = new ElementId((int)item["id"]);
            element.Name = (string)item["name"];
            element.Category = item["category"] == null ? null : new Category((string)item["category"]);
            element.WorksetId = new WorksetId((int?)item["workset"] ?? 0);
            foreach (JProperty parameter in item["parameters"] ?? new JObject())
            {
                element.parameters.Add(new Parameter(parameter.Name, parameter.Value));
            }
            elements.Add(element);
            byId.Add(element.Id.IntegerValue, element);
            return element;
        }

        public Application Application { get; private set; }
        public bool IsLinked { get; internal set; }

        public string Title
        {
            get { return (string)model["title"]; }
        }

        public string PathName
        {
            get { return (string)model["pathName"]; }
        }

        public bool IsModelInCloud
        {
            get { return (bool?)model["inCloud"] ?? false; }
        }

        public bool IsComplete()
        {
            return (bool?)model["complete"] ?? true;
        }

        public ProjectInfo ProjectInformation
        {
            get { return elements.OfType<ProjectInfo>().FirstOrDefault(); }
        }

        // A linked document has no active view.
        public View ActiveView
        {
            get { return IsLinked ? null : elements.OfType<View>().FirstOrDefault(); }
        }

        public ProjectLocation ActiveProjectLocation
        {
            get { return new ProjectLocation { transform = Transform.FromOffset(model["location"]) }; }
        }

        public DisplayUnit DisplayUnitSystem
        {
            get { return units.GetFormatOptions(UnitType.UT_Length).DisplayUnits == DisplayUnitType.DUT_DECIMAL_FEET ? DisplayUnit.IMPERIAL : DisplayUnit.METRIC; }
        }

        public Units GetUnits()
        {
            return units;
        }

        public Element GetElement(ElementId id)
        {
            return byId.TryGetValue(id.IntegerValue, out Element element) ? element : null;
        }

        /// <summary>
        /// Revit's DWG writer is not rebuilt: this writes a placeholder drawing, with one line a
        /// layer of the options' layer table, to folder + "\" + name.
        /// </summary>
        public bool Export(string folder, string name, DWGExportOptions options)
        {
            File.WriteAllLines(folder + "\\" + name, new[] { "DWG placeholder: " + name }.Concat(options.GetExportLayerTable().Values));
            return true;
        }
    }

    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    public class ElementWorksetFilter : ElementFilter
    {
        private readonly WorksetId worksetId;

        public ElementWorksetFilter(WorksetId worksetId)
        {
            this.worksetId = worksetId;
        }

        public override bool PassesFilter(Element element)
        {
            return element.WorksetId.IntegerValue == worksetId.IntegerValue;
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private IEnumerable<Element> elements;

        public FilteredElementCollector(Document document)
        {
            elements = document.elements;
        }

        public FilteredElementCollector OfClass(Type type)
        {
            elements = elements.Where(type.IsInstanceOfType);
            return this;
        }

        public FilteredElementCollector OfCategory(BuiltInCategory category)
        {
            elements = elements.Where(e => e.Category != null && e.Category.Id.IntegerValue == (int)category);
            return this;
        }

        public FilteredElementCollector WhereElementIsNotElementType()
        {
            elements = elements.Where(e => !(e is ElementType));
            return this;
        }

        public FilteredElementCollector WherePasses(ElementFilter filter)
        {
            elements = elements.Where(filter.PassesFilter);
            return this;
        }

        public IList<Element> ToElements()
        {
            return elements.ToList();
        }

        public ICollection<ElementId> ToElementIds()
        {
            return elements.Select(e => e.Id).ToList();
        }

        public IEnumerator<Element> GetEnumerator()
        {
            return elements.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class FilteredWorksetCollector
    {
        private IEnumerable<Workset> worksets;

        public FilteredWorksetCollector(Document document)
        {
            worksets = document.worksets;
        }

        public FilteredWorksetCollector OfKind(WorksetKind kind)
        {
            worksets = worksets.Where(w => w.Kind == kind);
            return this;
        }

        public IList<Workset> ToWorksets()
        {
            return worksets.ToList();
        }
    }
}
