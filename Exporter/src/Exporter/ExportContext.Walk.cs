using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using GL;
using Newtonsoft.Json;

namespace Exporter
{
    public partial class ExportContext
    {
        /// <summary>
        /// Sets up the walk: the identity transform, the host document's root instance and scene
        /// under link id 0, and the model's centre for this customer, unit and view.
        /// </summary>
        public bool Start()
        {
            m_transformStack = new Stack<Transform>();
            m_transformStack.Push(Transform.Identity);
            m_instanceStack = new Stack<MyInstance>();
            HsIds = new HashSet<string>();
            DicIds = new Dictionary<int, List<string>>();
            docTitleKeyIndex = new Dictionary<string, string>();
            m_options = new Options();
            parseInstance = new ParseInstance(getMaterial, addElementToDic);
            centerPosition = new CenterPosition();
            centerPosition.custom = (GL.customer)customer.customizedModule;
            centerPosition.unit = customer.units;
            centerPosition.view = CurrentDocument.GetElement(m_defaultViewId) as View;
            addRoot(0);
            return true;
        }

        /// <summary>
        /// Makes each document's nodes and writes its scene to &lt;outPath&gt;&lt;modelName&gt;/json/,
        /// then the model's centre to metadata.json beside that folder.
        /// </summary>
        public void Finish()
        {
            string folder = customer.outPath + customer.modelName;
            Directory.CreateDirectory(folder + "/json");
            JsonSerializerSettings settings = new JsonSerializerSettings { ReferenceLoopHandling = ReferenceLoopHandling.Ignore };
            foreach (KeyValuePair<int, MyInstance> root in list_m_rootInstance)
            {
                BimDocIndex = root.Key;
                createNodesInInstance(root.Value, Transform.Identity);
                ExportScene.write(root.Value, list_M_scene[root.Key]);
                File.WriteAllText(folder + "/json/scene" + root.Key + ".json", JsonConvert.SerializeObject(list_M_scene[root.Key], settings));
            }
            RvtProcessor.outputPath = folder + "/metadata.json";
            RvtProcessor.fileName = fileName;
            centerPosition.writeCenterPositionJson(0, 0);
        }

        public bool IsCanceled()
        {
            return false;
        }

        /// <summary>
        /// The BIM documents by link id, the host document under 0.
        /// </summary>
        private Dictionary<int, Dictionary<string, glDocument>> PreProcess(Document document, List<ElementId> views)
        {
            Dictionary<int, Dictionary<string, glDocument>> documents = new Dictionary<int, Dictionary<string, glDocument>>();
            documents.Add(0, new Dictionary<string, glDocument> { { document.Title, new glDocument(document.Title) } });
            return documents;
        }

        /// <summary>
        /// A document's root instance, and its scene with the default layer.
        /// </summary>
        private void addRoot(int linkId)
        {
            MyInstance root = new MyInstance();
            root.linkID = linkId;
            list_m_rootInstance.Add(linkId, root);
            glScene scene = new glScene();
            scene.layers.Add(new glLayer { name = "default", visible = true });
            list_M_scene.Add(linkId, scene);
            m_instanceStack.Push(root);
        }

        /// <summary>
        /// Turns the element stored by OnElementBegin into an instance under the current root: one
        /// mesh a face of its geometry, named &lt;UniqueId&gt;$&lt;face number&gt;, placed with the
        /// current transform. It widens the model's extents and reports the running count.
        /// </summary>
        private void DoAndInit()
        {
            MyInstance instance = new MyInstance();
            instance.transform = m_transformStack.Peek();
            instance.linkID = m_documentStack.Peek().linkId;
            instance.mergeMesh = customer.isInstance;
            GeometryElement geometry = m_element.get_Geometry(m_options);
            if (geometry != null)
            {
                foreach (GeometryObject geometryObject in geometry)
                {
                    Solid solid = geometryObject as Solid;
                    if (solid == null)
                        continue;
                    foreach (Face face in solid.Faces)
                    {
                        Mesh triangles = face.Triangulate();
                        glMesh mesh = new glMesh();
                        mesh.name = m_element.UniqueId + "$" + FaceIndex++;
                        mesh.vertices = new float[triangles.Vertices.Count * 3];
                        for (int i = 0; i < triangles.Vertices.Count; i++)
                        {
                            mesh.vertices[i * 3] = (float)triangles.Vertices[i].X;
                            mesh.vertices[i * 3 + 1] = (float)triangles.Vertices[i].Y;
                            mesh.vertices[i * 3 + 2] = (float)triangles.Vertices[i].Z;
                        }
                        mesh.indices = new ushort[triangles.NumTriangles * 3];
                        for (int i = 0; i < mesh.indices.Length; i++)
                        {
                            mesh.indices[i] = (ushort)triangles.get_Triangle(i / 3).get_Index(i % 3);
                        }
                        mesh.numVertices = mesh.meta.vertices_count = (uint)triangles.Vertices.Count;
                        mesh.numIndices = mesh.meta.indices_count = (uint)mesh.indices.Length;
                        mesh.numBytes = (ulong)(mesh.vertices.Length * sizeof(float) + mesh.indices.Length * sizeof(ushort));
                        glBbox_t box = mesh.union();
                        mesh.meta.bbox = box.ToFloatArray();
                        instance.meshes.Add(mesh);
                        instance.bBox = instance.bBox.union(box);
                    }
                }
            }
            m_instanceStack.Peek().children.Add(instance);
            centerPosition.elevateMaxMin(m_element, instance, instance.transform);
            centerPosition.totalCount++;
            centerPosition.faceCount += instance.meshes.Count;
            ExportCommand.Instance.OnValueChanged(new ValueEventArgs { Value = (int)centerPosition.totalCount });
            m_element = null;
            FaceIndex = 0;
        }

        /// <summary>
        /// The position of material mtl_k in the scene of the document being finished; a key seen
        /// first adds a grey material.
        /// </summary>
        private int getMaterial(ushort[] indices, int mtl_k)
        {
            glScene scene = list_M_scene[BimDocIndex];
            int pos = scene.materials.FindIndex(m => m.id == mtl_k);
            if (pos == -1)
            {
                pos = scene.materials.Count;
                scene.materials.Add(new glMaterial { pos = pos, id = mtl_k, name = "material" + mtl_k, diffuse = new double[] { 0.8, 0.8, 0.8 } });
            }
            return pos;
        }

        /// <summary>
        /// Lists the node under its link id and marks its element as exported.
        /// </summary>
        private void addElementToDic(int linkId, string elementKey, string nodeId)
        {
            if (!DicIds.ContainsKey(linkId))
            {
                DicIds.Add(linkId, new List<string>());
            }
            DicIds[linkId].Add(nodeId);
            HsIds.Add(elementKey);
        }

        /// <summary>
        /// A linked document is walked once: true when MyOnLinkEnd has recorded it already. The
        /// view forms ask the same of the document being walked.
        /// </summary>
        private bool checkIfLinkLoaded(LinkNode node)
        {
            return docTitleKeyIndex.ContainsKey(node.GetDocument().Title);
        }

        private bool checkIfLinkLoaded(ViewNode node)
        {
            return checkIfLinkLoaded(node.ViewId);
        }

        private bool checkIfLinkLoaded(ElementId viewId)
        {
            return docTitleKeyIndex.ContainsKey(CurrentDocument.Title);
        }

        /// <summary>
        /// Walks into the link with its transform placed under the current one, in a root instance
        /// and scene of its own.
        /// </summary>
        private RenderNodeAction MyOnLinkBegin(LinkNode node)
        {
            Document link = node.GetDocument();
            int linkId = list_m_rootInstance.Count;
            m_transformStack.Push(m_transformStack.Peek().Multiply(node.GetTransform()));
            m_documentStack.Push(new DocumentData(link, new HashSet<ElementId>(), linkId));
            List_BimDoc.Add(linkId, new Dictionary<string, glDocument> { { link.Title, new glDocument(link.Title) } });
            addRoot(linkId);
            return RenderNodeAction.Proceed;
        }

        private void MyOnLinkEnd(LinkNode node)
        {
            docTitleKeyIndex[CurrentDocument.Title] = m_documentStack.Peek().linkId.ToString();
            m_instanceStack.Pop();
            m_documentStack.Pop();
            m_transformStack.Pop();
        }

        /// <summary>
        /// The walked view becomes a view of the current document's scene.
        /// </summary>
        private RenderNodeAction MyOnViewBegin(ViewNode node)
        {
            m_currentMyView = new glView { name = CurrentDocument.GetElement(node.ViewId).Name };
            list_M_scene[m_documentStack.Peek().linkId].views.Add(m_currentMyView);
            return RenderNodeAction.Proceed;
        }

        private void MyOnViewEnd(ElementId elementId)
        {
            m_currentMyView = null;
        }
    }
}
