/*
 * Describes a room for serialization, with number, name, level, area, bounding box, location, ids
 * and extra parameters. Equality and hashing use only Id, so rooms sharing an Id collapse into one
 * entry in sets and dictionaries. Rooms whose Id is null count as equal to each other.
 */
using System;
using System.Collections.Generic;

using OutPut;
using Autodesk.Revit.DB;
using Newtonsoft.Json;
using Exporter;

namespace GL
{
    public class glRoom
    {
        public string Number { get; set; }
        public string Name { get; set; }
        public string LevelId { get; set; }
        public string LevelName { get; set; }
        //每个子模型的包围盒
        public float[] BBox { get; set; }
        public float Area { get; set; }
        public float[] Location { get; set; }
        public string Id { get; set; }
        public string Guid { get; set; }

        //其他属性和参数
        public List<glParameter> parameters { get; set; }

        public glRoom()
        {
            parameters = new List<glParameter>();
        }

        public override bool Equals(object a)
        {
            glRoom room = a as glRoom;
            return room != null && Id == room.Id;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : Id.GetHashCode();
        }
    }
}
