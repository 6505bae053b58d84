/*
 * Keeps one shared ModelView whose public fields hold export settings that callers fill in. It
 * also adds file helpers: a recursive folder copy, a CRC-32 digest of a file as eight hex digits,
 * a Revit document's file size in megabytes, and zip extraction with SharpZipLib's FastZip.
 * Nothing in this file reads the settings fields; they only hold state for code that reaches the
 * object through Instance. The small classes after it only hold fields, and parameterConfig is the
 * shape that ChangePage reads from parameterConfig.json and writes back with Newtonsoft.Json.
 */
using Autodesk.Revit.DB;
using ICSharpCode.SharpZipLib.Checksum;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace revitPlugIn
{
	public class ModelView
	{
		/// <summary>
		/// Guards creation of the single instance in Instance.
		/// </summary>
		private static object locker = new object();
		private static ModelView instance;
		private string versionNumber;
		public string OutPutpath;
		public ProgressPage progressPage;
		public int level;
		public int maxCount;
		public double units;
		public int element;
		public int writetype;
		public int exporttype;
		public int dbtype;
		public string lodOutput;
		public int totalMaxIndexCount;
		public int visualStyle;
		public int inputFileType;
		public int zGrid;
		public int viewStyle;
		public int drawing;
		public string finallyfilename;
		public static bool compress;
		public string currentViewIdStr;
		public string outDirectory;
		public Document doc;
		public Exporter.customer customer;
		public List<string> listElementIds;
		public string source;
		public string modelName;
		public string oneViewPathDb;
		public Dictionary<string, string> dicRevitFileInfoList;
		public int idType;
		public int parametric;
		public string familyName;
		public int locationType;
		public int linkModelView;
		public int vertexNormal;
		public int isExportLines;
		public List<ElementId> checkedId;
		public string finallyFileName;
		public static string pluginVersion;
		public List<View> checkedListDrawing;
		internal bool drawingTranscoding;
		private Exporter.ValueEventArgs valueEventArgs;
		internal bool saveModelFile;
		public int spaceManagent;
		public int roomManagent;
		public int isInstance;
		public int dbTreeType;
		public int dbPropertyType;

		/// <summary>
		/// The lock is taken on every read, not only the first, so two threads can never each
		/// create an instance.
		/// </summary>
		public static ModelView Instance
		{
			get
			{
				lock (locker)
				{
					if (ModelView.instance == null)
					{
						ModelView.instance = new ModelView();
					}
					return ModelView.instance;
				}
			}
		}
		public string VersionNumber
		{
			get
			{
				// Read once from the add-in assembly's file version and then cached; assigning
				// null through the setter makes the next read look it up again.
				if (this.versionNumber == null)
				{
					FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
					this.versionNumber = versionInfo.FileVersion;
				}
				return this.versionNumber;
			}
			set
			{
				this.versionNumber = value;
			}
		}
		private void copyFile(string source, string target, bool overwrite = false)
		{
			// Creates target and any missing parent folders; a folder that already exists is left
			// as it is.
			Directory.CreateDirectory(target);
			DirectoryInfo directoryInfo = new DirectoryInfo(source);
			foreach (FileInfo fileInfo in directoryInfo.GetFiles())
			{
				string targetFile = Path.Combine(target, fileInfo.Name);
				// A file already in target is kept unless overwrite is true, so a default call
				// only fills in the files that are missing.
				if (!File.Exists(targetFile) || overwrite)
				{
					fileInfo.CopyTo(targetFile, overwrite);
				}
			}
			foreach (DirectoryInfo subdirectory in directoryInfo.GetDirectories())
			{
				// Recurses into each subfolder, so the whole tree under source is mirrored under
				// target.
				this.copyFile(Path.Combine(source, subdirectory.Name), Path.Combine(target, subdirectory.Name), overwrite);
			}
		}
		private string GetHash(string filePath)
		{
			using (FileStream fileStream = new FileStream(filePath, FileMode.Open, FileAccess.Read))
			{
				Crc32 crc = new Crc32();
				// Reads the whole file into memory in one call and feeds it to the CRC in a single
				// update.
				crc.Update(new BinaryReader(fileStream).ReadBytes((int)fileStream.Length));
				string hash = crc.Value.ToString("X2");
				// X2 sets only a minimum of two digits, so the loop left-pads to eight: a CRC of
				// 0xABC gives "ABC", then "00000ABC".
				while (hash.Length < 8)
				{
					hash = "0" + hash;
				}
				fileStream.Close();
				return hash;
			}
		}

		private static double FileSize(Document doc)
		{
			FileInfo fileInfo = new FileInfo(doc.PathName);
			// Bytes divided by 1024 squared gives megabytes, e.g. 5,242,880 bytes is 5.0.
			return (double)fileInfo.Length / 1048576.0;
		}

		public bool Decompress(string ZipFile, string OupPath)
		{
			try
			{
				FastZip fastZip = new FastZip();
				// Folders that have no files in the archive are still created under OupPath.
				fastZip.CreateEmptyDirectories = true;
				fastZip.ExtractZip(ZipFile, OupPath, null);
				return true;
			}
			catch
			{
				// Every exception is caught and turned into false, so callers learn only success
				// or failure and never the cause.
				return false;
			}
		}
	}
	public class convertInfo
	{
		public string suffix;
		public string software;
		public string version;
		public double size;
		public int plugin;
		public string pluginVersion;
	}
	public class sourceFileHashCodeJson
	{
		public string sourceFileName;
		public string sourceFileHash;
	}
	public class parameterConfig
	{
		public int accuracy_database_fine { get; set; }
		public int accuracy_database_medium { get; set; }
		public int accuracy_database_coarse { get; set; }
		public int customizedModule_Weihai { get; set; }
		public int configEnable;
		public string outputDirectory;
		public int dbPropertyType;
		public int dbTreeType;
		public int visualStyle;
		public int accuracy;
		public int zGrid;
		public int saveModelFile;
		public int viewStyle;
		public int drawing;
		public int drawingDWG;
		public int spaceManagent;
		public int roomManagent;
		public int isInstance;
		public int writetype;
		public int locationType;
		public int schedule;
		public int linkModelView;
	}
}
