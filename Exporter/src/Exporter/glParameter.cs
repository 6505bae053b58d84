/*
 * Describes a Revit parameter as settable data: name, unit, storage type, value, display text,
 * group, unit and parameter types, id, and read-only and type-level flags. Name, StorageType and
 * Value keep their values in private fields, and the rest are auto-properties.
 */
using System;
using Autodesk.Revit.DB;
namespace Exporter
{
    public class glParameter
    {
        /// <summary>
        /// Protected, so outside code must build instances through one of the public constructors.
        /// </summary>
        protected glParameter()
        {

        }

        private String _name;
        public String Unit { get; set; }
        public bool HasValue { get; set; }
        public String Name
        {
            get { return _name; }
            set { _name = value; }
        }
        public Object Problem { get; set; }
        private StorageType _storageType;
        public StorageType StorageType
        {
            get { return _storageType; }
            set { _storageType = value; }
        }
        private Object _value;
        public object Value
        {
            get { return _value; }
            set { _value = value; }
        }
        public String DisplayValue { get; set; }
        public String GroupName { get; set; }
        public BuiltInParameterGroup GroupId { get; set; }
        public DisplayUnitType DisplayUnitType { get; set; }
        public String Guid { get; set; }
        public ParameterType ParameterType { get; set; }
        public int Id { get; set; }
        public bool IsReadOnly { get; set; }
        public bool isTypeParameter { get; set; }

        private Parameter _parameter;

        /// <summary>
        /// Keeps the Revit parameter in a private field; the public properties stay at their
        /// defaults until they are set.
        /// </summary>
        public glParameter(Autodesk.Revit.DB.Parameter parameter)
        {
            _parameter = parameter;
        }
        /// <summary>
        /// Sets Name through its backing field, and every other property starts at its default.
        /// </summary>
        public glParameter(String Name, string Value, string DisValue)
        {
            this._name = Name;
        }
    }
}
