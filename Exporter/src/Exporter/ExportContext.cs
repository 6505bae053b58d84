/*
 * Drives a Revit custom export. Revit calls the element, link and view callbacks while it walks
 * the chosen views, and the results are kept in glScene, MyInstance and glDocument maps keyed by
 * int. The constructor picks the views, puts the host document at the bottom of a document stack
 * and runs PreProcess. Levels, host objects and grids whose UniqueId is not in HsIds are entered
 * and then closed by DoAndInit. Link and view events for which checkIfLinkLoaded is true are
 * skipped, and the rest go to the MyOn methods. createNodesInInstance walks an instance tree,
 * merges equal meshes through mergeMeshes and turns each mesh into a glNode under the accumulated
 * transform.
 */
using Autodesk.Revit.DB;
using GL;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Exporter
{
    public partial class ExportContext : IPhotoRenderContext, IExportContext, IModelExportContext
    {
        private View3D m_currentView;
        private Document m_document;
        private Element m_element;
        /// <summary>
        /// The top entry is the document whose elements are being visited; CurrentDocument reads
        /// it, and the constructor seeds it with the host document.
        /// </summary>
        private Stack<DocumentData> m_documentStack;
        private ExportOptions m_exportOptions;
        private Stack<Transform> m_transformStack;
        private Stack<MyInstance> m_instanceStack;
        private glView m_currentMyView;
        private glMaterial m_currentMaterial;
        private glMaterial m_defaultMaterial;
        private glMaterial m_defaultLineMaterial;
        private bool m_currentTwoSided;
        private Options m_options;
        private bool m_isElementSkipped;
        private bool m_isLinkSkipped;
        /// <summary>
        /// The constructor fills this with at most two views: the first matching 3D view and the
        /// first detail or drafting view.
        /// </summary>
        private List<ElementId> m_exportViews;
        private bool m_disableInstancing;
        private ElementId m_defaultViewId;
        public List<string> m_lightingList;
        public Dictionary<string, string> levelNameElevation;
        public int spaceManagent;
        public int roomManagent;
        private Dictionary<int, Dictionary<Tuple<int, int, int>, MyInstance>> list_m_instances;
        public Dictionary<int, MyInstance> list_m_rootInstance;
        public Dictionary<int, glScene> list_M_scene;
        private Dictionary<int, Dictionary<string, glDocument>> list_BimDoc;
        private int visualStyle;
        private Transform currentDocTransform;
        private int BimDocIndex;
        private int FaceIndex;
        public List<glSpace> Spaces;
        public List<glRoom> Rooms;
        /// <summary>
        /// Holds the UniqueIds of elements that both element callbacks pass over without any work.
        /// </summary>
        private HashSet<string> HsIds;
        private Dictionary<int, List<string>> DicIds;
        private customer customer;
        private ParseInstance parseInstance;
        private CenterPosition centerPosition;
        private Dictionary<string, string> docTitleKeyIndex;
        private string fileName;
        private bool isLinkEnd;

        /// <summary>
        /// Constructor. 
        /// </summary>
        /// <param name="doc1">The document.</param>
        /// <param name="options">Export options.</param>
        /// <param name="defaultView">The ViewId of a 3D view.</param>
        public ExportContext(Document doc1, ExportOptions options, IList<ElementId> views, ElementId defaultView, string finallyFileName
            , int maxcount, int visualStyle, customer Customer, Dictionary<string, string> levelNameElevation, int spaceManagent, int roomManagent)
        {
            m_exportOptions = options;

            m_defaultViewId = defaultView;
            customer = Customer;
            m_exportViews = new List<ElementId>();
            foreach (ElementId viewid in views)
            {

                View view = doc1.GetElement(viewid) as View;
                // At most one 3D view is taken, the first whose name equals viewName; the loop
                // stops at the first match.
                if (view.ViewType == ViewType.ThreeD && view.Name == customer.viewName)
                {
                    m_exportViews.Add(viewid);
                    break;
                }
            }
            // A second pass adds the first detail or drafting view found, whether or not a 3D view
            // matched.
            foreach (ElementId viewid in views)
            {

                View view = doc1.GetElement(viewid) as View;
                if (view.ViewType == ViewType.Detail || view.ViewType == ViewType.DraftingView)
                {
                    m_exportViews.Add(viewid);
                    break;
                }
            }
            m_documentStack = new Stack<DocumentData>();
            // The host document sits at the bottom of the stack with an empty set of sectioned
            // elements and link id 0.
            m_documentStack.Push(new DocumentData(doc1, new HashSet<ElementId>(), 0));

            fileName = finallyFileName;

            this.visualStyle = visualStyle;

            this.levelNameElevation = levelNameElevation;

            this.spaceManagent = spaceManagent;

            this.roomManagent = roomManagent;

            list_M_scene = new Dictionary<int, glScene>();
            list_m_rootInstance = new Dictionary<int, MyInstance>();
            list_m_instances = new Dictionary<int, Dictionary<Tuple<int, int, int>, MyInstance>>();

            // Runs last, with the host document and the chosen views, and its result becomes the
            // initial List_BimDoc.
            List_BimDoc = PreProcess(doc1, m_exportViews);
        }

        public Dictionary<int, Dictionary<string, glDocument>> List_BimDoc
        {
            get { return list_BimDoc; }
            set { list_BimDoc = value; }
        }

        private Document CurrentDocument
        {
            get
            {
                // Stack.Peek throws InvalidOperationException on an empty stack, so the host entry
                // must stay at the bottom.
                return m_documentStack.Peek().document;
            }
        }

        public long FileSize { get; set; }

        public RenderNodeAction OnElementBegin(ElementId elementId)
        {
            // Elements listed in HsIds are skipped first; of the rest only levels, host objects
            // and grids proceed, and the proceeding element is kept in m_element.
            if (HsIds.Contains(CurrentDocument.GetElement(elementId).UniqueId)) return RenderNodeAction.Skip;
            if (CurrentDocument.GetElement(elementId) is Level|| CurrentDocument.GetElement(elementId) is HostObject || CurrentDocument.GetElement(elementId) is Grid)
            {
                m_element = CurrentDocument.GetElement(elementId);
                return RenderNodeAction.Proceed;
            }
            else
            {
                return RenderNodeAction.Skip;
            }
        }

        public void OnElementEnd(ElementId elementId)
        {
            // Applies the same two tests as OnElementBegin, so DoAndInit runs only for elements
            // that were allowed to proceed.
            if (HsIds.Contains(CurrentDocument.GetElement(elementId).UniqueId) )
            {
                return;
            }
            if (CurrentDocument.GetElement(elementId) is Level || CurrentDocument.GetElement(elementId) is HostObject || CurrentDocument.GetElement(elementId) is Grid)
            {
                DoAndInit();
            }
        }

        private glMesh mergeMeshesIntoOne(IList<glMesh> meshes, uint numVertices, uint numIndices)
        {
            // numVertices and numIndices must be the summed counts of all the meshes, because the
            // output arrays are sized from them; either being zero gives null.
            if (numVertices == 0 || numIndices == 0) return null;

            ushort[] newIndices = new ushort[numIndices];
            float[] newVertices = new float[numVertices * 3];
            glBbox_t newBbox = new glBbox_t();

            ulong numBytes = 0;
            if (meshes != null)
            {
                uint indicesOffset = 0;
                uint verticesOffset = 0;

                foreach (glMesh mesh in meshes)
                {
                    ushort[] tmpIndices = mesh.indices;
                    for (uint i = 0; i < mesh.meta.indices_count; i++)
                    {
                        // Vertices are flat xyz floats, so verticesOffset counts floats and is
                        // divided by 3 to shift the indices. For example, after a first mesh of 4
                        // vertices (12 floats) and 6 indices, the second mesh's index 0 becomes 4
                        // and is written at position 6.
                        newIndices[indicesOffset + i] = (ushort)(tmpIndices[i] + verticesOffset / 3);
                    }
                    indicesOffset += mesh.meta.indices_count;

                    float[] vertices = mesh.vertices;
                    for (uint i = 0; i < mesh.meta.vertices_count * 3; i += 3)
                    {
                        newVertices[verticesOffset + 0 + i] = vertices[0 + i];
                        newVertices[verticesOffset + 1 + i] = vertices[1 + i];
                        newVertices[verticesOffset + 2 + i] = vertices[2 + i];
                    }
                    verticesOffset += mesh.meta.vertices_count * 3;

                    // The box grows by each mesh's own bounds taken from union().
                    newBbox = newBbox.union(mesh.union());

                    numBytes += mesh.numBytes;
                }
            }
            glMesh outMesh = new glMesh();
            outMesh.indices = ArrayHelper.ConvertArray(newIndices);
            outMesh.vertices = newVertices;
            outMesh.meta.indices_count = (uint)newIndices.Length;
            outMesh.meta.vertices_count = (uint)newVertices.Length / 3;
            // Only positions are copied, so the merged mesh declares no normals, uvs, colors or
            // tangents.
            outMesh.meta.has_normals = 0;
            outMesh.meta.has_uvs = 0;
            outMesh.meta.has_colors = 0;
            outMesh.meta.has_tangents = 0;
            outMesh.meta.bbox = newBbox.ToFloatArray();
            outMesh.numBytes = numBytes;
            return outMesh;
        }

        private List<glMesh> mergeMeshes(List<glMesh> meshes)
        {
            // Groups meshes that glMesh.isEqual finds equal within 1e-8 and replaces each group
            // with one merged mesh. The first pass gives a mesh with no earlier equal its own
            // position as index, while a duplicate takes its group's first position and records it
            // in meshesTomerge. For [A, B, A'], A gets 0, B gets 1, A' gets 0, and meshesTomerge
            // is {0}.
            HashSet<int> meshesTomerge = new HashSet<int>();
            bool foundDup;
            for (int i = 0; i < meshes.Count; ++i)
            {
                var mesh = meshes[i];
                if (mesh == null) continue;
                foundDup = false;
                // Scans backwards; the nearest earlier equal mesh already holds the index of its
                // group's first mesh, which the duplicate takes.
                for (int j = i - 1; j >= 0; --j)
                {
                    var nextMesh = meshes[j];
                    if (nextMesh == null) continue;
                    if (glMesh.isEqual(mesh, nextMesh, 1.0E-8f))
                    {
                        mesh.index = nextMesh.index;
                        meshesTomerge.Add(nextMesh.index);
                        foundDup = true;
                        break;
                    }
                }
                if (!foundDup)
                {
                    mesh.index = i;
                }
            }
            if (meshesTomerge.Count == 0) return meshes;
            List<glMesh> result = new List<glMesh>();
            // Ungrouped meshes and null entries go into the result first and merged groups are
            // appended after them, so [A, B, A'] yields [B, merged A and A'].
            for (int i = 0; i < meshes.Count; ++i)
            {
                if (meshes[i] != null && meshesTomerge.Contains(meshes[i].index)) continue;
                result.Add(meshes[i]);
            }
            for (int i = 0; i < meshes.Count; ++i)
            {
                var mesh = meshes[i];
                // Only a group's first position starts a merge; its members are gathered from
                // there on and nulled in the input, so they are not visited again.
                if (mesh == null || !meshesTomerge.Contains(i)) continue;

                List<glMesh> meshesToBeMerged = new List<glMesh>();

                for (int j = i; j < meshes.Count; ++j)
                {
                    var nextMesh = meshes[j];
                    if (nextMesh == null) continue;
                    if (mesh.index != nextMesh.index) continue;
                    meshesToBeMerged.Add(nextMesh);
                    meshes[j] = null;
                }

                if (meshesToBeMerged.Count <= 1)
                    continue;

                uint numVertices = 0;
                uint numIndices = 0;
                foreach (var m in meshesToBeMerged)
                {
                    numVertices += m.meta.vertices_count;
                    numIndices += m.meta.indices_count;
                }

                // Merged indices are ushort, so a group whose total index count exceeds 65535 is
                // kept as separate meshes.
                if (numIndices > ushort.MaxValue)
                {
                    result.AddRange(meshesToBeMerged);
                    for (int j = i; j < meshes.Count; ++j)
                    {
                        if (meshes[j] == null || meshes[j].index != i) continue;
                        meshes[j].index = j;
                    }
                    continue;
                }

                glMesh newMesh = mergeMeshesIntoOne(meshesToBeMerged, numVertices, numIndices);

                // The merged mesh keeps the first member's index and name and collects every
                // member's nodes, and input slot i then holds it.
                newMesh.index = mesh.index;
                newMesh.name = mesh.name;

                List<glNode> newNodes = new List<glNode>();

                foreach (var m in meshesToBeMerged)
                {
                    newNodes.AddRange(m.nodes);

                    m.index = i;
                }

                result.Add(newMesh);

                newMesh.nodes = newNodes.ToArray();

                meshes[i] = newMesh;
            }

            return result;
        }

        /// <summary>
        /// 根据instance创建node
        /// </summary>
        /// <param name="instance"></param>
        /// <param name="parentTransform"></param>
        private void createNodesInInstance(MyInstance instance, Transform parentTransform)
        {
            // Combines the instance's own transform with the parent's, and the result is the
            // parent for this instance's nodes and all its children, so transforms accumulate down
            // the tree.
            glTransform glTransform = new glTransform();
            glTransform.setTransform(instance.transform);
            glTransform.setParent(parentTransform);

            parentTransform = glTransform.transform();

            if (instance.meshes.Count > 0)
            {
                // When mergeMesh is 1, equal meshes are merged before nodes are built; otherwise
                // every mesh becomes a node as it is.
                if (instance.mergeMesh == 1)
                {
                    // Below 10 meshes the threshold from ParseInstance.multithreadingMeshCount() is
                    // not read at all.
                    if (instance.meshes.Count >= 10)
                    {
                        // At or above the threshold, node creation for the merged meshes is handed
                        // to parseInstance together with the accumulated transform.
                        if (instance.meshes.Count >= ParseInstance.multithreadingMeshCount())
                        {
                            var meshes = mergeMeshes(instance.meshes);

                            parseInstance.multithreadingMergeNodesInInstancewithmeshes(instance, meshes, parentTransform);
                        }
                        else
                        {
                            var meshes = mergeMeshes(instance.meshes);

                            foreach (var mesh in meshes)
                            {
                                if (mesh == null) continue;

                                var node = new glNode();
                                mesh.index = 0;
                                // Each node gets a material from getMaterial and the accumulated
                                // transform, and it is registered with addElementToDic under the
                                // instance's linkID and the part of its id before the first '$'.
                                node.mtlIndex = getMaterial(mesh.indices, mesh.mtl_k);
                                mesh.asNodeOf(node);
                                node.SetTransform(parentTransform);
                                addElementToDic(instance.linkID, node.id.Split('$')[0], node.id);

                                instance.meshNodes.Add(mesh, node);
                            }

                        }
                    }
                    else
                    {
                        var meshes = mergeMeshes(instance.meshes);

                        foreach (var mesh in meshes)
                        {
                            if (mesh == null) continue;

                            var node = new glNode();
                            mesh.index = 0;
                            node.mtlIndex = getMaterial(mesh.indices, mesh.mtl_k);
                            mesh.asNodeOf(node);
                            node.SetTransform(parentTransform);
                            addElementToDic(instance.linkID, node.id.Split('$')[0], node.id);
                            instance.meshNodes.Add(mesh, node);
                        }

                    }
                }
                else
                {
                    foreach (var mesh in instance.meshes)
                    {
                        var node = new glNode();
                        node.mtlIndex = getMaterial(mesh.indices, mesh.mtl_k);
                        mesh.asNodeOf(node);
                        node.SetTransform(parentTransform);
                        addElementToDic(instance.linkID, node.id.Split('$')[0], node.id);
                        instance.meshNodes.Add(mesh, node);

                    }
                }
            }

            // Children are processed after this instance's own meshes, and each receives this
            // instance's combined transform.
            foreach (var child in instance.children)
            {
                createNodesInInstance(child, parentTransform);
            }

            // Built after the children recurse, so it groups only the nodes this instance recorded
            // in meshNodes.
            glNode smashedNode = new glNode();
            smashedNode.SetTransform(parentTransform);
            foreach (var k in instance.meshNodes)
            {
                smashedNode.childs.Add(k.Value.index);
            }
            instance.smashedNode = smashedNode;
        }



        public RenderNodeAction OnLinkBegin(LinkNode node)
        {
            // Links for which checkIfLinkLoaded is true are skipped whole, and the rest go to
            // MyOnLinkBegin.
            if (checkIfLinkLoaded(node))
            {
                return RenderNodeAction.Skip;
            }
            else
            {
                return MyOnLinkBegin(node);
            }
        }

        public void OnLinkEnd(LinkNode node)
        {
            // Repeats the begin-time test, so MyOnLinkEnd runs only for links that were not
            // skipped.
            if (checkIfLinkLoaded(node))
            {
                return;
            }

            MyOnLinkEnd(node);
        }

        public RenderNodeAction OnViewBegin(ViewNode node)
        {
            if (checkIfLinkLoaded(node))
            {
                return RenderNodeAction.Skip;
            }
            else
            {

                return MyOnViewBegin(node);
            }
        }

        public void OnViewEnd(ElementId elementId)
        {
            // The end callback uses the element-id form of checkIfLinkLoaded and calls MyOnViewEnd
            // only when it is false.
            if (checkIfLinkLoaded(elementId))
            {
                return;
            }


            MyOnViewEnd(elementId);
        }
        public void OnPolymesh(PolymeshTopology node)
        {
            // Polymesh and material callbacks take no data here.
            return;
        }

        public void OnMaterial(MaterialNode node)
        {
            return;
        }
        public RenderNodeAction OnCurve(CurveNode node)
        {
            // Curves, points and polylines are all declined with Skip.
            return RenderNodeAction.Skip;
        }
        public RenderNodeAction OnPoint(PointNode node)
        {
            return RenderNodeAction.Skip;
        }

        public RenderNodeAction OnPolyline(PolylineNode node)
        {
            return RenderNodeAction.Skip;
        }

        /// <summary>
        /// Holds the state for one entry on the document stack: the document, its set of sectioned
        /// element ids, an int link id, and a stack of skip flags for link elements.
        /// </summary>
        private class DocumentData
        {
            public Document document;
            public HashSet<ElementId> sectionedElements;
            public int linkId;
            public Stack<bool> linkElementsSkipped;

            public DocumentData(Document doc, HashSet<ElementId> elements, int link)
            {
                document = doc;
                sectionedElements = elements;
                linkId = link;
                linkElementsSkipped = new Stack<bool>();
            }
        }
    }
}
