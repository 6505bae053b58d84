/*
 * Checks the add-in's packaging and event wiring through classes that run without WPF. It parses
 * the shipped resources.json and checks that every string field is filled and that both logos it
 * names exist. It checks that the .addin manifest lists three entries, each loading a class that
 * implements the Revit interface its Type names. It checks that raising an external event passes
 * the handler a session whose active document is the opened model.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using revitPlugIn;
using Xunit;

namespace Exporter.Tests
{
    /// <summary>
    /// WPF does not load here, so these go through the add-in's classes that do not touch it.
    /// </summary>
    public class AddInTests
    {
        private static readonly string folder = AppDomain.CurrentDomain.BaseDirectory;

        [Fact]
        public void TheShippedResourcesFillEveryFieldAndNameTheShippedLogos()
        {
            resources resources = new tellavexPlugIn().parseResourcesJson(Path.Combine(folder, "resources.json"));

            // Each public field of resources is read and cast to string, so a non-string field
            // would throw here; a null or empty value fails the test.
            Assert.DoesNotContain(typeof(resources).GetFields().Select(f => (string)f.GetValue(resources)), string.IsNullOrEmpty);
            Assert.True(File.Exists(Path.Combine(folder, resources.logo_png)));
            Assert.True(File.Exists(Path.Combine(folder, resources.logo_icon)));
        }

        [Fact]
        public void TheManifestNamesTheAddInsClassesWithTheirInterfaces()
        {
            XElement manifest = XElement.Load(Path.Combine(folder, "revitPlugIn.addin"));

            // The order is checked too: the application entry first, then the two commands, each
            // given as its Type attribute and FullClassName.
            Assert.Equal(new[] { "Application revitPlugIn.tellavexPlugIn", "Command revitPlugIn.aboutUsing", "Command revitPlugIn.WpfPageUsing" },
                manifest.Elements("AddIn").Select(a => (string)a.Attribute("Type") + " " + (string)a.Element("FullClassName")));
            foreach (XElement addIn in manifest.Elements("AddIn"))
            {
                // With throwOnError true, a class missing from the named assembly fails the test
                // with an exception instead of yielding null.
                Type type = Assembly.LoadFrom(Path.Combine(folder, (string)addIn.Element("Assembly"))).GetType((string)addIn.Element("FullClassName"), true);
                // Any Type attribute other than Application is expected to be a command.
                Type expected = (string)addIn.Attribute("Type") == "Application" ? typeof(IExternalApplication) : typeof(IExternalCommand);
                Assert.True(expected.IsAssignableFrom(type), type.FullName);
            }
        }

        [Fact]
        public void RaisingTheExternalEventRunsTheHandlersAction()
        {
            Document doc = Models.Open("house.json");
            ExecuteEventHandler handler = new ExecuteEventHandler("export");
            Document exported = null;
            handler.ExecuteAction = app => exported = app.ActiveUIDocument.Document;

            // The stub's Raise runs the handler at once, so exported is already set when the
            // assertion runs.
            ExternalEvent.Create(handler).Raise();

            Assert.Same(doc, exported);
        }
    }
}
