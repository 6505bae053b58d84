using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using revitPlugIn;
using System;
using System.Linq;
using Exporter;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Controls;

namespace revitPlugIn
{
    /// <summary>
    /// progressPage.xaml 的交互逻辑
    /// </summary>
    public partial class ProgressPage : Window
    {
        public ProgressPage()
        {
            InitializeComponent();
        }
        public void AddProgress()
        {
            // Resets the bar so the window can be shown again for another run.
            progressBar1.Value = 0;
           
        }



        private void button1_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        
        
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Hidden, not closed, so the same window can be shown again for the next export.
            e.Cancel = true;
            Hide();
        }


        /// <summary>
        /// 进度条
        /// </summary>
        public void UpdateUIStatus(int step, string context)
        {
           // WPF clamps Value to the bar's range (0–100 by default), so steps that add up past the
           // maximum leave the bar at the maximum.
           progressBar1.Value += step;
            label1.Content = (int)(progressBar1.Value * 100 / progressBar1.Maximum);
            label2.Content = context;
            
        }

        
        private void worker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {

        }

        public void progressChanged(object sender, ValueEventArgs e)
        {
            label3.Content = e.Value.ToString();
            // The export runs on this window's thread: DoEvents returns once WPF has laid out and
            // drawn the new count.
            DispatcherHelper.DoEvents();
        }
    }

    /// <summary>
    /// Manual mode leaves opening any transaction to the command itself.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]//开启执行外部命令
    public class WpfPageUsing : IExternalCommand
    {
        /// <summary>
        /// Shows the settings window for the active document; its export runs through the external
        /// event created here.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            ExecuteEventHandler executeEventHandler = new ExecuteEventHandler("export");
            ExternalEvent externalEvent = ExternalEvent.Create(executeEventHandler);
            ChangePage changePage = ChangePage.GetInstance(executeEventHandler, externalEvent);
            changePage.uidoc = commandData.Application.ActiveUIDocument;
            changePage.doc = changePage.uidoc.Document;
            // The sheet tree is filled afresh, since a hidden window is shown again for the next command.
            changePage.viewSheet = new FilteredElementCollector(changePage.doc).OfClass(typeof(ViewSheet)).Cast<View>().ToList();
            ChangePage.drawingList.Clear();
            CheckTreeViewItem sheets = new CheckTreeViewItem { Header = "Sheets" };
            foreach (ViewSheet sheet in changePage.viewSheet)
            {
                CheckTreeViewItem item = new CheckTreeViewItem { Header = sheet.SheetNumber + " " + sheet.Name };
                item._header.Tag = sheet;
                ChangePage.drawingList.Add(item._header);
                sheets.Items.Add(item);
            }
            changePage.treeview1.Items.Clear();
            changePage.treeview1.Items.Add(sheets);
            changePage.Show();
            return Result.Succeeded;
        }
    }
    public class ExecuteEventHandler : IExternalEventHandler
    {
        //外部事件的名称
        public string Name { get; private set; }
        //执行的Action
        public Action<UIApplication> ExecuteAction { get; set; }

        public ExecuteEventHandler(string name)
        {
            Name = name;
        }

        public void Execute(UIApplication app)
        {
            // Revit calls this on its API thread when the external event is raised; with no
            // ExecuteAction set, nothing runs.
            ExecuteAction?.Invoke(app);
        }

        public string GetName()
        {
            return Name;
        }

    }

}
