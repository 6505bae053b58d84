/*
 * Accumulates an axis-aligned extent box over element boxes, then derives a center point from it
 * and writes that center, the counts and the scale as a small JSON file plus a log line.
 * elevateMaxMin is called once per element. It may swap in the type's box, applies the link
 * transform, divides by unit and folds both corners into the shared min/max fields through
 * ifViewBoxMaxMin. writeCenterPositionJson reads those fields, so it reflects only elements fed
 * before it, and it writes nothing while any field still holds its starting value. custom and unit
 * must be set before the first element, since both steps read them.
 */
using System;
using System.Globalization;
using System.IO;
using Autodesk.Revit.DB;
using Exporter;

namespace GL
{
    public class CenterPosition
    {
        /// <summary>
        /// Selects the per-customer branches in elevateMaxMin and writeCenterPositionJson.
        /// </summary>
        internal customer custom;
        public double centerX;
        public double centerY;
        public double centerZ;
        /// <summary>
        /// Start values lie outside the expected coordinates, so the first accepted point sets both
        /// the min and the max of each axis. writeCenterPositionJson tests for these exact values
        /// to detect that no point was accepted.
        /// </summary>
        public double minX = 9999999;
        public double maxX = -9999999;
        public double minY = 9999999;
        public double maxY = -9999999;
        public double minZ = 9999999;
        public double maxZ = -9999999;
        /// <summary>
        /// Written to the JSON as objectId, and faceCount as selectObjectId; this class only reads
        /// them.
        /// </summary>
        public long totalCount;
        public long faceCount;
        /// <summary>
        /// Divisor applied to every corner coordinate before it reaches the extents, and written to
        /// the JSON as scale.
        /// </summary>
        internal double unit;
        internal View view;

        /// <summary>
        /// Widens the extents with one element's box. Nothing changes when the instance box lacks a
        /// min or a max. For the two ZallazaRusEng customers the corners come from the bounding box
        /// of the element's type.
        /// </summary>
        public void elevateMaxMin(Element element, MyInstance mi, Transform matr)
        {
            XYZ max = new XYZ(), min = new XYZ();

            if (mi.bBox.min != null && mi.bBox.max != null)
            {
                max = new XYZ(mi.bBox.max[0], mi.bBox.max[1], mi.bBox.max[2]);
                min = new XYZ(mi.bBox.min[0], mi.bBox.min[1], mi.bBox.min[2]);

                if(custom == customer.ZallazaRusEng || custom == customer.ZallazaRusEng2)
                {
                    //get document.element.Refrence
                    Element ele = element.Document.GetElement(element.GetTypeId());

                    if (ele != null)
                    {
                        // Passing null asks for the type's model extents rather than its extents
                        // in a view; a type without a box keeps the instance corners.
                        BoundingBoxXYZ bbxyz = ele.get_BoundingBox(null);

                        if(bbxyz != null)
                        {
                            max = bbxyz.Max;
                            min = bbxyz.Min;
                        }
                    }
                }                
                
                // After a rotation, max may be smaller than min on some axis. That is harmless
                // because each corner below is folded into the extents as a separate point.
                linkTransformPoint(matr, ref max, ref min);

                ifViewBoxMaxMin(max.X / unit, max.Y / unit, max.Z / unit);
                ifViewBoxMaxMin(min.X / unit, min.Y / unit, min.Z / unit);
                
                // This holds only when the XY part is not a pure rotation: a rotation by θ gives
                // BasisX.Y = sin θ and BasisY.X = −sin θ, a product of −sin²θ that is never
                // positive. The Y extents then grow by 30.48 on each side, once for every call
                // that meets the test, so the widening adds up over elements.
                if(matr.BasisX.Y * matr.BasisY.X > 0)
                {
                    maxY += 30.48;
                    minY -= 30.48;
                }
            }            
        }

        /// <summary>
        /// Folds one point into the extents, using the same coordinates for the exclusion test and
        /// for the update.
        /// </summary>
        public void ifViewBoxMaxMin(double a, double b, double g)
        {
            ifViewBoxMaxMin_IsSectionBoxActive(a, b, g, a, b, g);
            
        }

        /// <summary>
        /// A point whose l, m and o all fall inside the fixed ranges below leaves the extents
        /// untouched. Otherwise a, b and g are compared with X, Y and Z each on its own axis, so
        /// one point can raise a max on one axis and lower a min on another.
        /// </summary>
        public void ifViewBoxMaxMin_IsSectionBoxActive(double a, double b, double g, double l, double m, double o)
        {
            if (l >= 1.7 && l <= 9.2 && m >= 5.2 && m <= 8.6 && o >= -2.6 && o <= -0.3)
                return;
            if (g > maxZ)
                maxZ = g;
            if (g < minZ)
                minZ = g;
            if (a > maxX)
                maxX = a;
            if (a < minX)
                minX = a;
            if (b > maxY)
                maxY = b;
            if (b < minY)
                minY = b;
        }

        /// <summary>
        /// OfVector applies only the basis, so adding Origin afterwards gives the transformed
        /// point. Null, non-conformal and near-identity transforms leave the corners unchanged.
        /// </summary>
        private void linkTransformPoint(Transform matr, ref XYZ max, ref XYZ min)
        {
            if (matr != null && matr.IsConformal && !matr.AlmostEqual(Transform.Identity))
            {
                max = matr.OfVector(max).Add(matr.Origin);
                min = matr.OfVector(min).Add(matr.Origin);
            }
        }

        /// <summary>
        /// outputNumber 1 with contentNumber 0 subtracts fixed offsets of 2.2, 1.9 and 1.3 from the
        /// center; any other pair leaves it unchanged. Example: minX = −10 and maxX = 30 give a
        /// midpoint of 10 and, with the offset, centerX = 7.8.
        /// </summary>
        public void writeCenterPositionJson(int outputNumber, int  contentNumber)
        {
            if (minX == 9999999 || maxX == -9999999 || minY == 9999999 || maxY == -9999999 || minZ == 9999999 || maxZ == -9999999)
                return;

            centerX = ((maxX + minX) / 2 - (outputNumber == 1 && contentNumber ==0 ? 2.2: 0));
            centerY = ((maxY + minY) / 2 - (outputNumber == 1 && contentNumber == 0 ? 1.9 : 0));
            centerZ = ((maxZ + minZ) / 2 - (outputNumber == 1 && contentNumber == 0 ? 1.3 : 0));

            //Update the parameters center point if senenrio file has was set
            if (RvtProcessor.centerPoint != null)
            {
                // A center supplied through RvtProcessor.centerPoint replaces the computed
                // midpoint but receives the same fixed offsets.
                centerX = RvtProcessor.centerPoint[0] - (outputNumber == 1 && contentNumber == 0 ? 2.2 : 0);
                centerY = RvtProcessor.centerPoint[1] - (outputNumber == 1 && contentNumber == 0 ? 1.9 : 0);
                centerZ = RvtProcessor.centerPoint[2] - (outputNumber == 1 && contentNumber == 0 ? 1.3 : 0);
            }
            Console.WriteLine("--" + centerX + ":" + centerY + ":" + centerZ + ":" + unit + "----" + minX + "----" + maxX + "--" + minY + "----" + maxY + "--" + minZ + "----" + maxZ);
            // Numbers in the JSON use the invariant culture, so the decimal separator is always a
            // dot, and the key named by hasPositionName is always true. The console line above and
            // the log lines below use the current culture.
            string body = "{\"" + RvtProcessor.hasPositionName + "\":true,\"objectId\":" + totalCount + ",\"selectObjectId\":" + faceCount + ",\"offsetX\":" + centerX.ToString(CultureInfo.InvariantCulture) + ",\"offsetY\":" + centerY.ToString(CultureInfo.InvariantCulture)
                + ",\"offsetZ\":" + centerZ.ToString(CultureInfo.InvariantCulture) + ",\"scale\":" + unit.ToString(CultureInfo.InvariantCulture) + "}";

            string path = RvtProcessor.outputPath;

            // Deleting first and then appending leaves the file holding only this one JSON object
            // instead of adding to earlier content.
            if (File.Exists(path))
            {
                File.Delete(path);
            }
            File.AppendAllText(path, body, System.Text.Encoding.UTF8);
            

            // The model name is the folder that holds metadata.json: an output path of
            // C:\out\ModelA\metadata.json yields ModelA. If the path does not contain that file
            // name, the last segment of the full path is used.
            string name = RvtProcessor.outputPath.Replace(@"\metadata.json", "");
            name = name.Substring(name.LastIndexOf(@"\") + 1);
            // The last customer value gets its own log format with localized labels and the
            // document file name with spaces turned into underscores. Every other value picks one
            // of three formats below.
            if (custom != customer.TELNEVIA_Rus)
            {
                // When the executing assembly's code base contains the checked text, the log lists
                // min and max divided by unit with no offsets.
                if(System.Reflection.Assembly.GetExecutingAssembly().CodeBase.Contains("zallaza"))
                    RvtProcessor.Instance.Doc_centerpos.AppendLine("(next) HubName: " + RvtProcessor.hub + " ** ProjectName: " + RvtProcessor.project + " ** ModelName: " + name + " ** CenterX: " + centerX + " ** CenterY: " + centerY + " ** CenterZ: " + centerZ + " ** X_min: " + minX + " + CenterX: " + minX / unit + " ** X_max: " + maxX + " + CenterX: " + maxX / unit + " ** Y_min: " + minY + " + CenterY: " + minY / unit + " ** Y_max: " + maxY + " + CenterY: " + maxY / unit + " ** TotalCount: " + totalCount + " ** FaceCount: " + faceCount);
                else
                {
                    // A missing useNonCenterData setting converts to false, so by default the log
                    // adds the 2.2 and 1.9 offsets and the center back onto min and max divided by
                    // unit.
                    if (!Convert.ToBoolean(System.Configuration.ConfigurationManager.AppSettings["useNonCenterData"]))
                        RvtProcessor.Instance.Doc_centerpos.AppendLine("(next) HubName: " + RvtProcessor.hub + " ** ProjectName: " + RvtProcessor.project + " ** ModelName: " + name + " ** CenterX: " + centerX + " ** CenterY: " + centerY + " ** CenterZ: " + centerZ + " ** X_min: " + minX + " + CenterX: " + (minX / unit + 2.2 + centerX) + " ** X_max: " + maxX + " + CenterX: " + (maxX / unit + 2.2 + centerX) + " ** Y_min: " + minY + " + CenterY: " + (minY / unit + 1.9 + centerY) + " ** Y_max: " + maxY + " + CenterY: " + (maxY / unit + 1.9 + centerY) + " ** TotalCount: " + totalCount + " ** FaceCount: " + faceCount);
                    else
                        RvtProcessor.Instance.Doc_centerpos.AppendLine("(next) HubName: " + RvtProcessor.hub + " ** ProjectName: " + RvtProcessor.project + " ** ModelName: " + name + " ** CenterX: " + centerX + " ** CenterY: " + centerY + " ** CenterZ: " + centerZ + " ** X_min: " + minX + " + CenterX: " + (minX / unit) + " ** X_max: " + maxX + " + CenterX: " + (maxX / unit) + " ** Y_min: " + minY + " + CenterY: " + (minY / unit) + " ** Y_max: " + maxY + " + CenterY: " + (maxY / unit) + " ** TotalCount: " + totalCount + " ** FaceCount: " + faceCount);
                }
            }
            else
            {
                RvtProcessor.Instance.Doc_centerpos.AppendLine("  (next) СМК: " + RvtProcessor.hub + " ** Проект: " + RvtProcessor.project + " ** Модель: " + RvtProcessor.fileName.Replace(" ", "_") + " ** CenterX: " + centerX + " ** CenterY: " + centerY + " ** CenterZ: " + centerZ + " ** X_min: " + minX + " + CenterX: " + (minX / unit + 2.2 + centerX) + " ** X_max: " + maxX + " + CenterX: " + (maxX / unit + 2.2 + centerX) + " ** Y_min: " + minY + " + CenterY: " + (minY / unit + 1.9 + centerY) + " ** Y_max: " + maxY + " + CenterY: " + (maxY / unit + 1.9 + centerY) + " ** TotalCount: " + totalCount + " ** FaceCount: " + faceCount);
            }
        }
    }

    /// <summary>
    /// The customer a model is exported for, from customer.customizedModule.
    /// </summary>
    public enum customer
    {
        None,
        ZallazaRusEng,
        ZallazaRusEng2,
        TELNEVIA_Rus
    }
}
