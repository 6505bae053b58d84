/*
 * Holds one discipline's export data: its name, its instance list, a running face count, and its
 * transform in both object and array form.
 */
using System.Collections.Generic;
using System.Windows.Media.Media3D;
using System.Runtime.CompilerServices;
using log4net;

using Newtonsoft.Json;
using GL;


namespace Exporter
{
    public class InstanceMajorData//专业数据类
    {
        public string M; //专业名
        internal string eleIdAddMaterialId;
        internal Transform4x4 majorTransform;
        internal double[] majorTransformArr;
        public List<InstanceData> S = new List<InstanceData>();  // 实例列表
        internal int facesCount = 0;  //面总数量
    }

    internal class Transform4x4
    {
    }

    public class InstanceData
    {
    }
}
