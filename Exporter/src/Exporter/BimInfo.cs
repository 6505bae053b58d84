/*
 * Holds one element's descriptive fields as plain public fields; the constructor always creates
 * the parameter list, so callers can add to it straight away.
 */
using System.Collections.Generic;

namespace Exporter
{
    public class BimInfo
    {
        public List<glParameter> parameters;
        public string category;
        public string family;
        public string eleName;
        public string type;
        public bool isFamily;
        public string level;

        public string fileName;
        public string groupName;
        public string worksetId;

        public BimInfo()
        {
            parameters = new List<glParameter>();
        }

    }
}
