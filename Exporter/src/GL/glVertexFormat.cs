using Newtonsoft.Json;

namespace GL
{
    public class glVertexFormat
    {
        public const int POINTS = 0x0000;
        public const int LINES = 0x0001;
        public const int TRIANGLES = 0x0004;

        public int id;

        public int pos;

        public uint primitive;

        public bool hasNormal;

        public bool hasTexCoord;

        public bool hasColor;

        public uint stride;

        public bool isUsed;

        /// <summary>
        /// pos starts at -1 and isUsed at false until they are assigned. Stride is 12 bytes for the
        /// position, plus 12 for a normal, 8 for UV and 4 for color, so normal and UV give 32.
        /// </summary>
        public glVertexFormat(uint primitive, bool hasNormal, bool hasTexCoord, bool hasColor)
        {
            isUsed = false;

            this.pos = -1;
            this.primitive = primitive;
            this.hasNormal = hasNormal;
            this.hasTexCoord = hasTexCoord;
            this.hasColor = hasColor;
            this.stride = 12;
            if (hasNormal)
            {
                stride += 12;
            }
            if (hasTexCoord)
            {
                stride += 8;
            }
            if (hasColor)
            {
                stride += 4;
            }
        }
    }
}
