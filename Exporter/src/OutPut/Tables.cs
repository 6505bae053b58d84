/*
 * Defines plain row classes that the SQLite attributes map to database tables, so each instance
 * becomes one row and each property one column. The five classes fall into two pairs plus one:
 * model_property and model_property_space have identical columns, and model_space repeats every
 * column of model_tree and adds floor. model_schedule stands alone with only a name and a file
 * name. No class holds logic, so every rule about what the columns contain rests with the code
 * that fills and reads them.
 */
using System.Windows;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using ICSharpCode.SharpZipLib.Zip;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;
using Autodesk.Revit.Exceptions;
 
using Autodesk.Revit.DB.Analysis;
using static OutPut.formatAttributes;
using Transaction = Autodesk.Revit.DB.Transaction;
using System.Drawing.Imaging;
using System.Windows.Media.Animation;
using log4net;
using Newtonsoft.Json;
using static OutPut.ExportToRCP;

namespace OutPut
{
    /// <summary>
    /// Only this row class is public; the other four keep the default internal access, so they are
    /// reachable only from inside this assembly.
    /// </summary>
    public class model_property
    {
        /// <summary>
        /// With PrimaryKey and AutoIncrement, leave id at 0 when inserting and SQLite assigns the
        /// next key.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id
        {
            get;
            set;
        }
        public string glid
        {
            get;
            set;
        }
        public string externalId
        {
            get;
            set;
        }
        public string propertyTypeName
        {
            get;
            set;
        }
        public string propertySetName
        {
            get;
            set;
        }
        public string propertyname
        {
            get;
            set;
        }
        public string ifcurl
        {
            get;
            set;
        }
        /// <summary>
        /// Every property value is kept as text, whatever its type in the source, so readers must
        /// parse numbers or flags themselves.
        /// </summary>
        public string value
        {
            get;
            set;
        }
        public string modelName
        {
            get;
            set;
        }

        public string groupname
        {
            get;
            set;
        }    
    }
    /// <summary>
    /// Has the same columns as model_property, kept as a separate class so its rows go to their own
    /// table.
    /// </summary>
    class model_property_space
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id
        {
            get;
            set;
        }
        public string glid
        {
            get;
            set;
        }
        public string externalId
        {
            get;
            set;
        }
        public string propertyTypeName
        {
            get;
            set;
        }
        public string propertySetName
        {
            get;
            set;
        }
        public string propertyname
        {
            get;
            set;
        }
        public string ifcurl
        {
            get;
            set;
        }
        public string value
        {
            get;
            set;
        }
        public string modelName
        {
            get;
            set;
        }

        public string groupname
        {
            get;
            set;
        }
    }
    /// <summary>
    /// Links a schedule name to a file name; no other class here refers to it.
    /// </summary>
    class model_schedule
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id
        {
            get;
            set;
        }
        public string name
        {
            get;
            set;
        }
        public string fileName
        { 
            get;
            set;
        }
    }

    /// <summary>
    /// Carries every column of model_tree plus floor.
    /// </summary>
    class model_space
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id
        {
            get;
            set;
        }
        public string glid
        {
            get;
            set;
        }
        /// <summary>
        /// No attribute ties pGlid to any glid column, so the database does not check links between
        /// rows.
        /// </summary>
        public string pGlid
        {
            get;
            set;
        }
        /// <summary>
        /// An int that is never set is stored as 0.
        /// </summary>
        public int level
        {
            get;
            set;
        }
        public string name
        {
            get;
            set;
        }
        public string externalId
        {
            get;
            set;
        }
        public string groupname
        {
            get;
            set;
        }
        public string floor
        {
            get;
            set;
        }
    }

    /// <summary>
    /// Has the same shape as model_space, minus floor.
    /// </summary>
    class model_tree
    {
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int id
        {
            get;
            set;
        }
        public string glid
        {
            get;
            set;
        }
        public string pGlid
        {
            get;
            set;
        }
        public int level
        {
            get;
            set;
        }
        public string name
        {
            get;
            set;
        }
        public string externalId
        {
            get;
            set;
        }
        public string groupname
        {
            get;
            set;
        }
    }
}
