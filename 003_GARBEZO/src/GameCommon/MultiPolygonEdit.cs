/*
 * Edits a directed graph of positioned vertices whose links outline polygons, and finds the closed
 * cycles in that graph. Each vertex holds its outgoing links as nextIds. mVertices, mVertexLookup
 * and mEdges are three views kept in step: the list in insertion order, the dictionary for id
 * lookups, and one Edge per linked vertex pair. Public id-based methods resolve ids through
 * GetVertex and return early (with null or false) for unknown ids, then call private overloads
 * that work on Vertex objects. GetAllPolygons runs a breadth-first cycle search from each vertex
 * and drops duplicates, and GetPolygon picks the smallest cycle that contains a point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GameCommon;
using GameCommon.Pool;
using UnityEngine;

namespace GameCommon
{
    public class MultiPolygonEdit
    {
        /// <summary>
        /// A graph node whose nextIds holds the ids of the vertices it links to. Direction is
        /// stored only here, and the loading constructor rebuilds Edge records from these lists.
        /// </summary>
        [Serializable]
        public class Vertex
        {
            public int id;
            public Vector3 p;
            /// <summary>
            /// UnidirectionalLink keeps this free of the vertex's own id and of duplicates. Lists
            /// passed to the constructor are taken as they are.
            /// </summary>
            public List<int> nextIds;
        }

        /// <summary>
        /// One record per unordered pair of linked vertices. fromVertexId to toVertexId is the
        /// direction linked first, and bidirectional turns on once the reverse link also exists.
        /// AddEdge and RemoveEdge keep it matching the nextIds lists.
        /// </summary>
        public class Edge
        {
            public int fromVertexId;
            public int toVertexId;
            public bool bidirectional;
        }

        private List<Vertex> mVertices;
        private Dictionary<int, Vertex> mVertexLookup;
        private List<Edge> mEdges;

        /// <summary>
        /// This is the next id handed out by AddVertex and InsertVertex. Ids only grow, so a
        /// removed id is not reused until Clear resets this to 0.
        /// </summary>
        private int mNextId;

        public MultiPolygonEdit()
        {
            mVertices = new List<Vertex>();
            mVertexLookup = new Dictionary<int, Vertex>();
            mEdges = new List<Edge>();
            mNextId = 0;
        }

        /// <summary>
        /// Adopts the caller's list itself rather than a copy, so later edits show up in that list.
        /// Ids must be unique: a repeated id leaves both vertices in mVertices but only the last
        /// one in mVertexLookup.
        /// </summary>
        public MultiPolygonEdit(List<Vertex> vertices)
        {
            mVertices = vertices;
            mVertexLookup = new Dictionary<int, Vertex>(vertices.Count);
            int? maxVertexId = null;
            foreach (var vertex in vertices)
            {
                mVertexLookup[vertex.id] = vertex;
                if (maxVertexId == null || vertex.id > maxVertexId)
                {
                    maxVertexId = vertex.id;
                }
            }

            mEdges = new List<Edge>();
            // Ids continue above the largest loaded one, so ids 3, 7 and 5 give 8. An empty list
            // gives 1, because the null maximum defaults to 0.
            mNextId = maxVertexId.GetValueOrDefault() + 1;
            // Edges are not stored with the vertices, so they are derived from each vertex's
            // nextIds.
            UpdateEdges();
        }

        public IReadOnlyList<Vertex> Vertices => mVertices;
        public IReadOnlyList<Edge> Edges => mEdges;

        /// <summary>
        /// Returns null when the id is unknown, which the id-based overloads use as their
        /// early-exit check.
        /// </summary>
        public Vertex GetVertex(int id)
        {
            return mVertexLookup.GetValueOrDefault(id);
        }

        public Vertex AddVertex(Vector3 p)
        {
            var vertex = new Vertex() { id = mNextId++, p = p, nextIds = new List<int>() };
            mVertices.Add(vertex);
            mVertexLookup[vertex.id] = vertex;
            return vertex;
        }

        /// <summary>
        /// Splits the link between v1 and v2 with a new vertex at p, keeping each direction that
        /// existed. A-&gt;B alone becomes A-&gt;new-&gt;B, and A&lt;-&gt;B becomes
        /// A&lt;-&gt;new&lt;-&gt;B. If the two are not linked, the new vertex is still added, with
        /// no links. Unknown ids return null and add nothing.
        /// </summary>
        public Vertex InsertVertex(int v1Id, int v2Id, Vector3 p)
        {
            var v1 = GetVertex(v1Id);
            if (v1 == null)
                return null;
            var v2 = GetVertex(v2Id);
            if (v2 == null)
                return null;

            var vertex = new Vertex() { id = mNextId++, p = p, nextIds = new List<int>() };
            
            // Each direction is read before it is unlinked, since unlinking clears the very entry
            // being tested.
            var v1v2IsLinked = IsUnidirectionalLinked(v1Id, v2Id);
            UnidirectionalUnlink(v1, v2);
            
            var v2v1IsLinked = IsUnidirectionalLinked(v2Id, v1Id);
            UnidirectionalUnlink(v2, v1);

            if (v1v2IsLinked)
            {
                UnidirectionalLink(v1, vertex);
                UnidirectionalLink(vertex, v2);
            }

            if (v2v1IsLinked)
            {
                UnidirectionalLink(v2, vertex);
                UnidirectionalLink(vertex, v1);
            }
            
            mVertices.Add(vertex);
            mVertexLookup[vertex.id] = vertex;
            return vertex;
        }

        public void RemoveVertex(int vertexId)
        {
            var vertex = GetVertex(vertexId);
            if (vertex != null)
            {
                RemoveVertex(vertex);
            }
        }

        /// <summary>
        /// Removes a vertex and bridges the gap by linking every predecessor both ways to every
        /// successor. So A&lt;-&gt;B&lt;-&gt;C with B removed becomes A&lt;-&gt;C, and a one-way
        /// A-&gt;B-&gt;C also becomes A&lt;-&gt;C. Vertices not in the list are ignored.
        /// </summary>
        public void RemoveVertex(Vertex vertex)
        {
            if (!mVertices.Remove(vertex))
            {
                return;
            }

            mVertexLookup.Remove(vertex.id);

            // The vertex is already gone from mVertices here, so the predecessor scan cannot list
            // the vertex itself. Neighbours are copied into pooled lists first because unlinking
            // edits the nextIds lists that would otherwise be iterated.
            using var prevVerticesPooledObject = ListPool<Vertex>.Get(out var prevVertices);
            GetPrevVertices(vertex, prevVertices);
            foreach (var prevVertex in prevVertices)
            {
                UnidirectionalUnlink(prevVertex, vertex);
            }

            using var nextVerticesPooledObject = ListPool<Vertex>.Get(out var nextVertices);
            GetNextVertices(vertex, nextVertices);
            foreach (var nextVertex in nextVertices)
            {
                UnidirectionalUnlink(vertex, nextVertex);
            }
            
            foreach (var prevVertex in prevVertices)
            {
                foreach (var nextVertex in nextVertices)
                {
                    // When a vertex is both a predecessor and a successor, pairing it with itself
                    // is skipped by UnidirectionalLink's self check, and repeated pairs are
                    // skipped by its duplicate check.
                    BidirectionalLink(prevVertex, nextVertex);
                }
            }
        }

        public void BidirectionalLink(int v1Id, int v2Id)
        {
            var v1 = GetVertex(v1Id);
            if (v1 == null)
                return;
            var v2 = GetVertex(v2Id);
            if (v2 == null)
                return;

            BidirectionalLink(v1, v2);
        }

        public void UnidirectionalUnlink(int fromVertexId, int toVertexId)
        {
            var fromVertex = GetVertex(fromVertexId);
            if (fromVertex == null)
                return;
            var toVertex = GetVertex(toVertexId);
            if (toVertex == null)
                return;

            UnidirectionalUnlink(fromVertex, toVertex);
        }

        /// <summary>
        /// Keeps every vertex but drops all links and edges.
        /// </summary>
        public void UnlinkAll()
        {
            foreach (var vertex in mVertices)
            {
                vertex.nextIds.Clear();
            }
            mEdges.Clear();
        }

        /// <summary>
        /// Deletes vertices that appear in no edge. Ids are gathered first, and the list is walked
        /// backwards because RemoveVertex shrinks mVertices.
        /// </summary>
        public void ClearUnlinkedVertices()
        {
            using var llVerticesPooledObject = HashSetPool<int>.Get(out var llVertices);
            foreach (var edge in Edges)
            {
                llVertices.Add(edge.fromVertexId);
                llVertices.Add(edge.toVertexId);
            }
            
            for (int i = mVertices.Count - 1; i >= 0; --i)
            {
                if (!llVertices.Contains(mVertices[i].id))
                {
                    RemoveVertex(mVertices[i]);
                }
            }
        }

        public void BidirectionalUnlink(int v1Id, int v2Id)
        {
            var v1 = GetVertex(v1Id);
            if (v1 == null)
                return;
            var v2 = GetVertex(v2Id);
            if (v2 == null)
                return;

            BidirectionalUnlink(v1, v2);
        }

        public bool IsUnidirectionalLinked(int fromVertexId, int toVertexId)
        {
            var fromVertex = GetVertex(fromVertexId);
            if (fromVertex != null)
            {
                var toVertex = GetVertex(toVertexId);
                if (toVertex != null)
                {
                    return IsUnidirectionalLinked(fromVertex, toVertex);
                }
            }

            return false;
        }

        public bool IsBidirectionalLinked(int fromVertexId, int toVertexId)
        {
            var fromVertex = GetVertex(fromVertexId);
            if (fromVertex != null)
            {
                var toVertex = GetVertex(toVertexId);
                if (toVertex != null)
                {
                    return IsBidirectionalLinked(fromVertex, toVertex);
                }
            }

            return false;
        }

        /// <summary>
        /// Unlike the loading constructor given an empty list, this restarts ids at 0.
        /// </summary>
        public void Clear()
        {
            mVertices.Clear();
            mVertexLookup.Clear();
            mEdges.Clear();
            mNextId = 0;
        }

        /// <summary>
        /// Both Get*Vertices methods append to the caller's list without clearing it. Finding
        /// predecessors needs a scan of every vertex, since links are stored only on the source
        /// side.
        /// </summary>
        public void GetPrevVertices(int vertexId, List<Vertex> vertices)
        {
            var vertex = GetVertex(vertexId);
            if (vertex != null)
            {
                GetPrevVertices(vertex, vertices);
            }
        }

        public void GetNextVertices(int vertexId, List<Vertex> vertices)
        {
            var vertex = GetVertex(vertexId);
            if (vertex != null)
            {
                GetNextVertices(vertex, vertices);
            }
        }

        /// <summary>
        /// Returns the smallest-area cycle whose outline contains pos, or false with null when none
        /// does. A point inside nested polygons therefore gets the innermost one.
        /// </summary>
        public bool GetPolygon(Vector3 pos, out List<Vertex> polygon)
        {
            // Shoelace area on the x and z axes, so y is ignored, and Math.Abs makes winding order
            // irrelevant. Example: x,z corners (0,0),(2,0),(2,2),(0,2) give terms 0+4+4+0 = 8, so
            // the area is 4.
            static double CalculatePolygonArea(List<Vector3> positions)
            {
                double result = 0.0;
                for (int i = 0; i < positions.Count; i++)
                {
                    int nextIndex = (i + 1) % positions.Count;
                    result += positions[i].x * positions[nextIndex].z - positions[nextIndex].x * positions[i].z;
                }

                return Math.Abs(result) / 2.0;
            }

            var polygons = GetAllPolygons();
            // Filters in place. i advances only when a polygon is kept, because RemoveAt shifts
            // the next one into slot i.
            for (int i = 0; i < polygons.Count;)
            {
                using var pooledObject = ListPool<Vector3>.Get(out var positions);
                positions.AddRange(polygons[i].Select(v => v.p));
                if (PolygonUtility.IsPointInPolygon(pos, positions))
                {
                    ++i;
                }
                else
                {
                    polygons.RemoveAt(i);
                }
            }

            if (polygons.Count == 0)
            {
                polygon = null;
                return false;
            }

            if (polygons.Count == 1)
            {
                polygon = polygons[0];
                return true;
            }

            // The strict comparison keeps the first polygon when areas are equal.
            var minArea = double.MaxValue;
            int minIndex = -1;
            for (int i = 0; i < polygons.Count; i++)
            {
                var area = CalculatePolygonArea(polygons[i].Select(v => v.p).ToList());
                if (area < minArea)
                {
                    minArea = area;
                    minIndex = i;
                }
            }

            polygon = polygons[minIndex];
            return true;
        }

        /// <summary>
        /// Each cycle is found once per vertex on it and, over two-way links, in both orders, so a
        /// triangle gives six paths. Paths with the same sorted id set are merged, keeping the
        /// earliest, so two different cycles over the same vertices count as one.
        /// </summary>
        public List<List<Vertex>> GetAllPolygons()
        {
            var polygons = new List<List<Vertex>>();
            foreach (var vertex in mVertices)
            {
                SearchPolygons(vertex.id, mVertexLookup, polygons);
            }

            for (int i = 0; i < polygons.Count - 1; i++)
            {
                using var pooledObject0 = ListPool<int>.Get(out var polygonVertexIds0);
                polygonVertexIds0.AddRange(polygons[i].Select(v => v.id));
                polygonVertexIds0.Sort();

                for (int j = i + 1; j < polygons.Count;)
                {
                    using var pooledObject1 = ListPool<int>.Get(out var polygonVertexIds1);
                    polygonVertexIds1.AddRange(polygons[j].Select(v => v.id));
                    polygonVertexIds1.Sort();

                    if (polygonVertexIds0.SequenceEqual(polygonVertexIds1))
                    {
                        polygons.RemoveAt(j);
                    }
                    else
                    {
                        j++;
                    }
                }
            }

            return polygons;
        }

        /// <summary>
        /// Breadth-first search over simple paths that start at vId, where vId must be a key of
        /// vertices. A path is recorded as a cycle when its last vertex links back to vId. Because
        /// the queue is first-in first-out, shorter cycles are added first. The number of queued
        /// paths can grow exponentially with branching.
        /// </summary>
        public static void SearchPolygons(int vId, IReadOnlyDictionary<int, Vertex> vertices,
            List<List<Vertex>> polygons)
        {
            var queue = new Queue<List<Vertex>>();
            var paths = new List<Vertex> { vertices[vId] };
            queue.Enqueue(paths);

            while (queue.Count != 0)
            {
                var path = queue.Dequeue();
                var vertex = path[path.Count - 1];
                foreach (var nextVid in vertex.nextIds)
                {
                    // Links to ids missing from the dictionary are skipped.
                    if (!vertices.TryGetValue(nextVid, out var nextVertex))
                        continue;

                    // Requiring more than two vertices rules out A->B->A over a single two-way
                    // link. The start vertex is already in the path, so the check below stops the
                    // closing step from being queued as a longer path.
                    if (nextVid == vId && path.Count > 2)
                    {
                        polygons.Add(new List<Vertex>(path));
                    }

                    if (path.Contains(nextVertex))
                        continue;

                    var newPaths = new List<Vertex>(path);
                    newPaths.Add(nextVertex);
                    queue.Enqueue(newPaths);
                }
            }
        }

        /// <summary>
        /// Self-links and repeats are ignored, so AddEdge runs only when a new direction is added.
        /// </summary>
        private void UnidirectionalLink(Vertex from, Vertex to)
        {
            if (from == to)
            {
                return;
            }

            if (!from.nextIds.Contains(to.id))
            {
                from.nextIds.Add(to.id);
                AddEdge(from.id, to.id);
            }
        }

        private void BidirectionalLink(Vertex v1, Vertex v2)
        {
            UnidirectionalLink(v1, v2);
            UnidirectionalLink(v2, v1);
        }

        private void UnidirectionalUnlink(Vertex from, Vertex to)
        {
            from.nextIds.Remove(to.id);
            RemoveEdge(from.id, to.id);
        }

        private void BidirectionalUnlink(Vertex v1, Vertex v2)
        {
            UnidirectionalUnlink(v1, v2);
            UnidirectionalUnlink(v2, v1);
        }

        private bool IsUnidirectionalLinked(Vertex from, Vertex to)
        {
            return from.nextIds.Contains(to.id);
        }

        private bool IsBidirectionalLinked(Vertex v1, Vertex v2)
        {
            return IsUnidirectionalLinked(v1, v2) && IsUnidirectionalLinked(v2, v1);
        }

        private void GetPrevVertices(Vertex vertex, List<Vertex> vertices)
        {
            foreach (var v in mVertices)
            {
                if (v.nextIds.Contains(vertex.id))
                {
                    vertices.Add(v);
                }
            }
        }

        private void GetNextVertices(Vertex vertex, List<Vertex> vertices)
        {
            foreach (var v in vertex.nextIds)
            {
                var nextVertex = GetVertex(v);
                if (nextVertex != null)
                {
                    vertices.Add(nextVertex);
                }
            }
        }

        private Edge GetEdge(int fromVertexId, int toVertexId)
        {
            foreach (var e in mEdges)
            {
                if ((e.fromVertexId == fromVertexId && e.toVertexId == toVertexId) ||
                    (e.fromVertexId == toVertexId && e.toVertexId == fromVertexId))
                {
                    return e;
                }
            }

            return null;
        }

        /// <summary>
        /// Adding the stored direction again changes nothing, while adding the reverse direction
        /// marks the pair bidirectional.
        /// </summary>
        private Edge AddEdge(int fromVertexId, int toVertexId)
        {
            var edge = GetEdge(fromVertexId, toVertexId);
            if (edge == null)
            {
                edge = new Edge() { fromVertexId = fromVertexId, toVertexId = toVertexId, bidirectional = false };
                mEdges.Add(edge);
            }
            else
            {
                if (edge.fromVertexId == toVertexId && edge.toVertexId == fromVertexId)
                {
                    edge.bidirectional = true;
                }
            }

            return edge;
        }

        /// <summary>
        /// Removing one direction of a bidirectional pair keeps the record and flips it if needed
        /// so it names the remaining direction. For example, a bidirectional record stored as
        /// A-&gt;B, with A-&gt;B removed, becomes a one-way B-&gt;A. A one-way record is deleted
        /// only when the removed direction matches it.
        /// </summary>
        private Edge RemoveEdge(int fromVertexId, int toVertexId)
        {
            var edge = GetEdge(fromVertexId, toVertexId);
            if (edge == null)
            {
                return null;
            }

            if (edge.bidirectional)
            {
                edge.bidirectional = false;
                if (edge.fromVertexId == fromVertexId && edge.toVertexId == toVertexId)
                {
                    edge.fromVertexId = toVertexId;
                    edge.toVertexId = fromVertexId;
                }
            }
            else if (edge.fromVertexId == fromVertexId && edge.toVertexId == toVertexId)
            {
                mEdges.Remove(edge);
            }

            return edge;
        }

        /// <summary>
        /// Rebuilds mEdges from scratch out of all nextIds. The first direction met for each pair
        /// becomes the stored one.
        /// </summary>
        private void UpdateEdges()
        {
            mEdges.Clear();

            foreach (var vertex in mVertices)
            {
                foreach (var nextVertexId in vertex.nextIds)
                {
                    AddEdge(vertex.id, nextVertexId);
                }
            }
        }
    }
}
