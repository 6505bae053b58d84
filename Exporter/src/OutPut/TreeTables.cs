/*
 * Declares four row classes that sqlite-net maps to tables, each public property becoming a column
 * and the class name serving as the table name by default. The classes hold no logic, and
 * model_tree_base_temp repeats every model_tree_base column plus two more.
 */
using com.autodesk.model.sql;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using SQLite;
using System.Xml.Serialization;
using Autodesk.Revit.DB.Visual;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Runtime.CompilerServices;

namespace OutPut
{
    #region Tree表
    class model_tree_base
    {

        /// <summary>
        /// AutoIncrement makes the database assign id on insert, so new rows leave it at 0; no
        /// other column has a constraint, so duplicate or null glid values are stored as given.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string glid { get; set; }
        public string pGlid { get; set; }
        public string name { get; set; }
        public string category { get; set; }
        public string family { get; set; }
        public string type { get; set; }
        public string floor { get; set; }

        public int level { get; set; }
    }
    #endregion

    #region 临时表
    class model_tree_base_temp
    {

        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string glid { get; set; }
        public string pGlid { get; set; }
        public string name { get; set; }
        public string category { get; set; }
        public string family { get; set; }
        public string type { get; set; }
        public string floor { get; set; }

        public int level { get; set; }
        /// <summary>
        /// These two columns are the only difference from model_tree_base.
        /// </summary>
        public string groupName { get; set; }
        public string worksetId { get; set; }
    }
    #endregion


    #region 以类型分组
    class model_type
    {

        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string glid { get; set; }
        public string pGlid { get; set; }
        public int level { get; set; }
        public string name { get; set; }
        public string externalId { get; set; }
        public string groupname { get; set; }
    }

    #endregion

    #region 以组分组
    class model_workset
    {

        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string glid { get; set; }
        public string pGlid { get; set; }
        public int level { get; set; }
        public string name { get; set; }
        /// <summary>
        /// model_workset matches model_type except that it has no groupname column.
        /// </summary>
        public string externalId { get; set; }
    }
    #endregion
}
