// Stand-in for the Unity engine: a mesh's vertex data and sub-meshes, with only the members that src/ calls.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
    public enum IndexFormat
    {
        UInt16 = 0, UInt32 = 1
    }
}

namespace UnityEngine
{
    public enum MeshTopology
    {
        Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5
    }

    public class Mesh : Object
    {
        private List<(int[] indices, MeshTopology topology)> subMeshes = new List<(int[] indices, MeshTopology topology)>();

        public IndexFormat indexFormat { get; set; }

        /// <summary>Like the engine, rejects more vertices than 16-bit indices can reach, unless indexFormat is UInt32.</summary>
        public Vector3[] vertices
        {
            get => field ?? [];
            set
            {
                if (indexFormat == IndexFormat.UInt16 && value != null && value.Length > ushort.MaxValue)
                {
                    Debug.Log("Mesh.vertices is too large for 16-bit indices.");
                    return;
                }
                field = value;
            }
        }
        public Vector3[] normals { get => field ?? []; set; }
        public Vector4[] tangents { get => field ?? []; set; }
        public Vector2[] uv { get => field ?? []; set; }
        public Vector2[] uv2 { get => field ?? []; set; }
        public Color[] colors { get => field ?? []; set; }
        public Color32[] colors32 { get => field ?? []; set; }
        public BoneWeight[] boneWeights { get => field ?? []; set; }
        public int subMeshCount => subMeshes.Count;

        public int[] triangles
        {
            get => subMeshes.SelectMany(subMesh => subMesh.indices).ToArray();
            set => subMeshes = new List<(int[] indices, MeshTopology topology)> { (value, MeshTopology.Triangles) };
        }

        public int[] GetIndices(int submesh) => subMeshes[submesh].indices.ToArray();

        public MeshTopology GetTopology(int submesh) => subMeshes[submesh].topology;

        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            subMeshes[submesh] = (indices, topology);
        }

        /// <summary>
        /// Empty here; in Unity this is only a hint for meshes that are updated often, with no
        /// effect on the data.
        /// </summary>
        public void MarkDynamic()
        {
        }

        /// <summary>Gives the vertices of each triangle that triangle's face normal.</summary>
        public void RecalculateNormals()
        {
            // Unity averages the normals of all triangles sharing a vertex. Here a shared vertex
            // keeps the face normal of the last triangle that uses it, and a vertex in no triangle
            // gets zero.
            Vector3[] corners = vertices;
            Vector3[] faceNormals = new Vector3[corners.Length];
            int[] indices = triangles;
            for (int first = 0; first + 2 < indices.Length; first += 3)
            {
                Vector3 a = corners[indices[first]];
                Vector3 normal = Vector3.Cross(corners[indices[first + 1]] - a, corners[indices[first + 2]] - a).normalized;
                faceNormals[indices[first]] = faceNormals[indices[first + 1]] = faceNormals[indices[first + 2]] = normal;
            }
            normals = faceNormals;
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }
}
