/*
 * Holds a camera view with its projection, eye, direction and visible layer names, and can shift
 * the eye into coordinates measured from the bounding box.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GL
{
    public class glView
    {
        public string name;
        public bool isPerspective;

        public double height;
        public double fov;

        public double[] eye;
        public double distance;
        public double[] viewDirection;

        public List<string> layers;

        public glView()
        {
            layers = new List<string>();
        }

        /// <summary>
        /// Each eye coordinate is negated and half the scaled box size is added, for example a box
        /// from x 0 to 10, scaling 2 and eye x 3 give 7. Height becomes the scaled Y size, and eye
        /// must hold three values.
        /// </summary>
        public void centralize(float[] bbox, float unitScaling)
        {
            double xSize = (bbox[3] - bbox[0]) * unitScaling;
            double ySize = (bbox[4] - bbox[1]) * unitScaling;
            double zSize = (bbox[5] - bbox[2]) * unitScaling;

            eye[0] = -eye[0] + xSize / 2.0;
            eye[1] = -eye[1] + ySize / 2.0;
            eye[2] = -eye[2] + zSize / 2.0;

            height = ySize;
        }
    }


}
