/*
 * Collects an exported scene: nodes, meshes, materials, textures, layers, views and shared vertex
 * formats, plus its bounding box, unit scaling and export options. Vertex formats are looked up by
 * id and created on first request, so callers that ask for the same id share one format object.
 */
using System;
using System.Collections.Generic;

using OutPut;
using Autodesk.Revit.DB;

using Newtonsoft.Json;

namespace GL
{
    public class glScene
    {
        public List<glNode> nodes;
        public List<glMesh> meshes;

        public List<glMaterial> materials;
        public List<glTexture> textures;

        public List<glLayer> layers;
        public List<glView> views;

        public List<glVertexFormat> vertexFormats;

        public float[] bbox;
        public float unitScaling;
        public string defaultView;

        public glLayer DefaultLayer
        {
            get
            {
                // Throws if no layer has been added yet.
                return layers[0];
            }
        }

        // options
        public bool needSplitLargeMesh;
        public bool needInstantiate;

        public bool needImportExternalLinks;
        public bool needExportTextures;

        public glScene()
        {
            nodes = new List<glNode>();
            meshes = new List<glMesh>();

            materials = new List<glMaterial>();
            textures = new List<glTexture>();

            layers = new List<glLayer>();
            views = new List<glView>();

            vertexFormats = new List<glVertexFormat>();
        }

        /// <summary>
        /// An existing format with the same id is returned unchanged, even when its flags differ
        /// from the ones passed.
        /// </summary>
        public glVertexFormat findVertexFormat(int id, bool hasNormal, bool hasTexCoord, bool hasColor)
        {
            glVertexFormat vertexFormat = vertexFormats.Find(o => o.id == id);
            if (vertexFormat == null)
            {
                // primitive stride: the position's three floats take 12 bytes
                int stride = 12;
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

                vertexFormat = new glVertexFormat((uint)(Math.Ceiling(stride / 4.0) * 4.0), hasNormal, hasTexCoord, hasColor);
                vertexFormat.id = id;

                vertexFormats.Add(vertexFormat);
            }
            return vertexFormat;
        }

        public bool isEmpty()
        {
            // Nodes and vertex formats are not checked, so a scene that holds only nodes still
            // counts as empty.
            return meshes.Count == 0 && materials.Count == 0 && textures.Count == 0 && layers.Count == 0 && views.Count == 0;
        }
    }
}
