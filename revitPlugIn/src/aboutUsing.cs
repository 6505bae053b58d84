/*
 * Revit commands and WPF helpers for showing product details and starting an export. aboutUsing
 * fills the shared about window from resources.json. ChangePage loads parameterConfig.json when it
 * is built, adjusts the file's values and saves them back. When the user exports, it copies those
 * values and the checked drawings into the ExportCommand singleton, then raises an external event
 * so the export runs later inside Revit's API context. CheckTreeViewItem makes a checkbox header
 * pass its state down to its children, and DispatcherHelper lets queued UI work run before control
 * returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Permissions;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Exporter;
using Newtonsoft.Json;

namespace revitPlugIn
{
	[Transaction(TransactionMode.Manual)]
	internal class aboutUsing : IExternalCommand
	{
		public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
		{
			about instance = about.GetInstance();
			// resources.json and the logo are shipped beside this add-in's dll.
			string folder = Path.GetDirectoryName(typeof(aboutUsing).Assembly.Location);
			resources resources = instance.parseResourcesJson(Path.Combine(folder, "resources.json"));
			instance.companyName.Content = resources.companyName;
			instance.productName.Content = resources.name;
			instance.version.Content = resources.version;
			instance.copyRight.Content = resources.copyright;
			// Clearing first stops a reused window from showing the website text twice, because
			// the about window is shared until it is closed.
			instance.hyperLink.Inlines.Clear();
			instance.hyperLink.Inlines.Add(resources.companyWebsite);
			// logo_png is joined to the add-in folder; if it held an absolute path, Path.Combine
			// would use that path as it stands.
			instance.companyImage.Source = new BitmapImage(new Uri(Path.Combine(folder, resources.logo_png)));
			// Show is modeless, so Revit stays usable and the command returns Succeeded at once.
			instance.Show();
			return Result.Succeeded;
		}
	}

	public partial class ChangePage : Window
	{
		private ExecuteEventHandler _executeEventHandler;
		private ExternalEvent _externalEvent;
		internal string finallyFileName;
		private string outPutPath;
		private string outDirectory;
		public ProgressPage progressPage;
		public UIDocument uidoc;
		public Document doc;
		/// <summary>
		/// These lists are static, so every ChangePage instance sees the same set of boxes and ids.
		/// </summary>
		public static List<System.Windows.Controls.CheckBox> viewsList = new List<System.Windows.Controls.CheckBox>();
		public static List<ElementId> viewsIdArray = new List<ElementId>();
		/// <summary>
		/// Each box's Tag holds the View it stands for; btn1_Click casts it back to View.
		/// </summary>
		public static List<System.Windows.Controls.CheckBox> drawingList = new List<System.Windows.Controls.CheckBox>();
		public List<View> viewSheet;
		public List<View> viewStructural;
		public List<View> viewFloor;
		public List<View> viewCeiling;
		public List<View> viewBuildingSection;
		public List<View> viewBuildingElevation;
		/// <summary>
		/// Rebuilt from drawingList on each export click.
		/// </summary>
		public static List<View> checkedListDrawing = new List<View>();
		/// <summary>
		/// Set by CheckTreeViewItem to the last child whose state it changed.
		/// </summary>
		public static CheckTreeViewItem item1;
		public static string pluginVersion;
		private parameterConfig parameterConfig;
		private static ChangePage _instance;
		private ComboBoxItem cbItem;

		/// <summary>
		/// The handler and event are used only when a new window is built; while one is open, later
		/// arguments are ignored.
		/// </summary>
		public static ChangePage GetInstance(ExecuteEventHandler executeEventHandler, ExternalEvent externalEvent)
		{
			if (ChangePage._instance == null)
			{
				ChangePage._instance = new ChangePage(executeEventHandler, externalEvent);
			}
			return ChangePage._instance;
		}

		public ChangePage()
		{
			this.InitializeComponent();
		}

		public ChangePage(ExecuteEventHandler executeEventHandler, ExternalEvent externalEvent)
		{
			this.InitializeComponent();
			this._executeEventHandler = executeEventHandler;
			this._externalEvent = externalEvent;
			// The config is read, normalised and saved back as soon as the window is built, before
			// any export.
			this.parameterConfig = parseParameterConfig(Path.Combine(Path.GetDirectoryName(typeof(ChangePage).Assembly.Location), "parameterConfig.json"));
		}

		/// <summary>
		/// Exports the model to the folder in TextBox1 with the config's settings. The export runs
		/// when Revit handles the raised external event, with the progress window showing the count.
		/// </summary>
		private void btn1_Click(object sender, RoutedEventArgs e)
		{
			ModelExport.Instance.txtPath = this.TextBox1.Text;
			ExportCommand command = ExportCommand.Instance;
			// The config's accuracy is the command's units (精度).
			command.units = this.parameterConfig.accuracy;
			command.dbPropertyType = this.parameterConfig.dbPropertyType;
			command.dbTreeType = this.parameterConfig.dbTreeType;
			command.visualStyle = this.parameterConfig.visualStyle;
			command.zGrid = this.parameterConfig.zGrid;
			// The config stores flags as ints and only 1 turns saving on, so 0, 2 or any other
			// value means off.
			command.saveModelFile = this.parameterConfig.saveModelFile == 1;
			command.viewStyle = this.parameterConfig.viewStyle;
			command.drawing = this.parameterConfig.drawing;
			command.spaceManagent = this.parameterConfig.spaceManagent;
			command.roomManagent = this.parameterConfig.roomManagent;
			command.isInstance = this.parameterConfig.isInstance;
			command.writetype = this.parameterConfig.writetype;
			command.locationType = this.parameterConfig.locationType;
			command.schedule = this.parameterConfig.schedule;
			// Only boxes whose IsChecked is exactly true count; unchecked and indeterminate (null)
			// boxes are skipped.
			ChangePage.checkedListDrawing = ChangePage.drawingList.Where(box => box.IsChecked == true).Select(box => (View)box.Tag).ToList();
			command.checkedListDrawing = ChangePage.checkedListDrawing;
			this._executeEventHandler.ExecuteAction = app =>
			{
				// The progress window is created on the first export and reused after that.
				if (this.progressPage == null)
				{
					this.progressPage = new ProgressPage();
				}
				this.progressPage.AddProgress();
				// The handler is attached only for this run and removed afterwards, so repeated
				// exports do not stack duplicate progress updates.
				command.ValueChanged += this.progressPage.progressChanged;
				this.progressPage.Show();
				// this.doc is read when the action runs, not when the button was clicked.
				command.Execute(this.doc, string.Empty);
				command.ValueChanged -= this.progressPage.progressChanged;
			};
			// Raise only queues the request; the lambda above runs later, when Revit calls the
			// handler.
			this._externalEvent.Raise();
		}

		private void btn3_Click(object sender, RoutedEventArgs e)
		{
			Forge forge = new Forge();
			forge.Owner = this;
			forge.Show();
		}

		private void btn2_Click(object sender, RoutedEventArgs e)
		{
			// Hiding rather than closing keeps _instance set, so GetInstance returns this same
			// window with its state.
			this.Visibility = System.Windows.Visibility.Hidden;
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			ChangePage._instance = null;
		}

		private static parameterConfig parseParameterConfig(string jsonPath)
		{
			string json = Encoding.UTF8.GetString(File.ReadAllBytes(jsonPath));
			parameterConfig parameterConfig = JsonConvert.DeserializeObject<parameterConfig>(json);
			// schedule is forced to 1 whatever the file says.
			parameterConfig.schedule = 1;
			// 0 and 2 both become 0, 1 stays 1, and any other value, such as 3, passes through
			// unchanged.
			if (parameterConfig.spaceManagent == 0 || parameterConfig.spaceManagent == 2)
			{
				parameterConfig.spaceManagent = 0;
			}
			if (parameterConfig.roomManagent == 0 || parameterConfig.roomManagent == 2)
			{
				parameterConfig.roomManagent = 0;
			}
			if (parameterConfig.isInstance == 0 || parameterConfig.isInstance == 2)
			{
				parameterConfig.isInstance = 0;
			}
			// The adjusted values are written back, so afterwards the file holds schedule 1 and no
			// 2 in these three fields.
			WriteParameterConfig(parameterConfig, jsonPath);
			return parameterConfig;
		}

		private static void WriteParameterConfig(parameterConfig beanParameterConfig, string jsonPath)
		{
			// FileMode.Create truncates an existing file before the new JSON is written.
			FileStream fileStream = new FileStream(jsonPath, FileMode.Create, FileAccess.Write);
			string s = JsonConvert.SerializeObject(beanParameterConfig, Newtonsoft.Json.Formatting.Indented);
			byte[] bytes = Encoding.UTF8.GetBytes(s);
			fileStream.Write(bytes, 0, bytes.Length);
			fileStream.Close();
		}
	}

	/// <summary>
	/// A tree item whose header is a CheckBox; the text shown sits in the box's Content.
	/// </summary>
	public class CheckTreeViewItem : TreeViewItem
	{
		public CheckTreeViewItem()
		{
			this._header = new System.Windows.Controls.CheckBox();
			base.Header = this._header;
			// Clicking copies the box's state to direct child items only; setting IsChecked raises
			// no Click, so grandchildren keep their own state.
			this._header.Click += delegate (object sender, RoutedEventArgs e)
			{
				foreach (object obj in base.Items)
				{
					CheckTreeViewItem checkTreeViewItem = obj as CheckTreeViewItem;
					if (checkTreeViewItem != null)
					{
						checkTreeViewItem._header.IsChecked = this._header.IsChecked;
						ChangePage.item1 = checkTreeViewItem;
					}
				}
			};
		}

		/// <summary>
		/// Hides TreeViewItem.Header, so code holding this as a plain TreeViewItem gets the
		/// CheckBox itself.
		/// </summary>
		public object Header
		{
			get
			{
				return this._header.Content;
			}
			set
			{
				this._header.Content = value;
			}
		}
		public System.Windows.Controls.CheckBox _header;
	}

	public static class DispatcherHelper
	{
		/// <summary>
		/// This runs a nested dispatcher loop until ExitFrames runs. ExitFrames is queued at Background
		/// priority, below Render, so layout and drawing run before the loop exits.
		/// </summary>
		[SecurityPermissionAttribute(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		public static void DoEvents()
		{
			DispatcherFrame dispatcherFrame = new DispatcherFrame();
			Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(ExitFrames), dispatcherFrame);
			// Blocks here, while dispatching queued work, until ExitFrames clears Continue.
			Dispatcher.PushFrame(dispatcherFrame);
		}

		private static object ExitFrames(object frame)
		{
			((DispatcherFrame)frame).Continue = false;
			return null;
		}
	}
}
