/*
 * Shows product details read from a JSON file in a single shared WPF about window, and opens the
 * company link in the default handler.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Newtonsoft.Json;

namespace revitPlugIn
{
	public partial class about : Window
	{
		private static about _instance;

		/// <summary>
		/// One shared window is created lazily; later calls return it until it is closed.
		/// </summary>
		public static about GetInstance()
		{
			if (about._instance == null)
			{
				about._instance = new about();
			}
			return about._instance;
		}

		public about()
		{
			this.InitializeComponent();
		}

		public resources parseResourcesJson(string jsonPath)
		{
			StreamReader streamReader = new StreamReader(jsonPath);
			string json = streamReader.ReadToEnd();
			streamReader.Close();
			return JsonConvert.DeserializeObject<resources>(json);
		}

		private void Window_Closed(object sender, EventArgs e)
		{
			// Clearing the slot makes the next GetInstance build a fresh window, since a closed
			// WPF window cannot be shown again.
			about._instance = null;
		}

		private void hyperLink_Click(object sender, RoutedEventArgs e)
		{
			Process.Start(this.companyWebsite.Text);
		}
	}
}
