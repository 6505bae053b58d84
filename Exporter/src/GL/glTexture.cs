/*
 * Describes one texture: its file, pixel format, UV scaling, offset, rotation, mipmap flag, wrap
 * modes and transform. The constructor sets pos to -1 and mipmap to false. aliasOf can refer to
 * another texture entry.
 */
using Newtonsoft.Json;

namespace GL
{
    public class glTexture
    {
        public int pos;

        public string filepath;

        public enum TextureFormatEnum
        {
            R,
            RGB,
            RGBA
        }

        public TextureFormatEnum format;

        public double scalingU;
        public double scalingV;
        public double offsetX;
        public double offsetY;
        public double wAngle;
        public double uCenter;
        public double vCenter;
        public bool mipmap;

        public enum TextureWrapEnum
        {
            CLAMP_TO_EDGE,
            REPEAT
        }
        public TextureWrapEnum wrapU;
        public TextureWrapEnum wrapV;

        public float[] transform;
        public bool isIdentity;

        public glTexture aliasOf;

        public glTexture()
        {
            pos = -1;
            mipmap = false;
        }

    }
}
