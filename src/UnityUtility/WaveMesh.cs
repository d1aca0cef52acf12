/*
 * Animates a mesh as a rolling wave with noise on top. Start takes the MeshFilter's mesh, splits
 * it with Facetize so no triangles share vertices, and stores the resulting positions as
 * baseVertices. Each Update rebuilds every vertex from baseVertices, keeping x and z and computing
 * a fresh y from a sine of time plus a phase along the chosen OrientationSide, plus Perlin noise.
 * Normals are then recalculated, and they come out flat per triangle because of the split.
 */
using Me.EldeLix.Utility;
using UnityEngine;

namespace Me.EldeLix.UnityUtility
{
    public class WaveMesh : MonoBehaviour
    {
        [SerializeField]
        private float freqfency = 1f;

        [SerializeField]
        private float scale = 0.1f;

        [SerializeField]
        private float noiseTimeScale = 0.1f;

        [SerializeField]
        private float speed = 1f;

        [SerializeField]
        private float noiseStrength = 1f;

        [SerializeField]
        private float noiseWalk = 1f;

        [SerializeField]
        private OrientationSide direction;

        // original vertices
        private Vector3[] baseVertices;

        // cached meshfilter
        private Mesh mesh;

        void Start()
        {
            // cache meshfilter
            mesh = GetComponent<MeshFilter>().mesh;
            // MeshFilter.mesh returns this renderer's own mesh instance, so the edits below leave
            // the shared asset alone; MarkDynamic hints that vertices change every frame.
            mesh.MarkDynamic();


            Facetize(mesh);
            mesh.MarkDynamic();

            // Captured after Facetize, so baseVertices matches the split vertex count used in
            // Update.
            if (baseVertices == null)
                baseVertices = mesh.vertices;

            mesh.RecalculateNormals();
        }

        void Update()
        {
            float time = Time.time;

            // Modify vertices
            Vector3[] verticesCopy = new Vector3[baseVertices.Length];

            for (int i = 0; i < verticesCopy.Length; i++)
            {
                Vector3 vertex = baseVertices[i];
                // The summed components of this projection form the wave phase, so vertices with
                // equal projections rise and fall together. Example: time 2, speed 1, phase 0.5,
                // freqfency 1 and scale 0.1 give y = sin(2.5) * 0.1 ≈ 0.06, which replaces the
                // base height.
                Vector3 twoDProjection = Vector3.Project(baseVertices[i], direction.GetDirection());

                // Apply sine wave
                vertex.y = (float)System.Math.Sin((time * speed + (twoDProjection.x + twoDProjection.y + twoDProjection.z)) * freqfency) * scale;

                // Apply Perlin noise
                float noiseValue = Mathf.Sin(time * noiseTimeScale);
                // The sine term shifts Perlin sampling within ±1 over time; Mathf.PerlinNoise
                // returns roughly 0 to 1, so noise lifts y by up to about noiseStrength.
                vertex.y += Mathf.PerlinNoise(baseVertices[i].x + baseVertices[i].z, baseVertices[i].y + noiseValue) * noiseStrength;

                verticesCopy[i] = vertex;
            }

            // The whole array is reassigned because mesh.vertices hands out and takes copies.
            mesh.vertices = verticesCopy;
            mesh.RecalculateNormals();
        }

        private static bool NullOrEmpty<T>(T[] array)
        {
            return array == null || array.Length < 1;
        }

        /// <summary>
        /// Gives every index of every submesh its own new vertex copied from the one it referenced,
        /// so no vertex is shared. Example: a quad of 4 vertices and 6 indices becomes 6 vertices
        /// with indices 0 to 5. The counter v runs on across submeshes, so their new vertices
        /// follow one another.
        /// </summary>
        public static void Facetize(Mesh mesh)
        {
            int numVertices = mesh.triangles.Length;

            // Optional channels are copied only when the mesh has them; absent ones stay null.
            bool hasBoneWeights = !NullOrEmpty(mesh.boneWeights);
            bool hasColors = !NullOrEmpty(mesh.colors);
            bool hasColors32 = !NullOrEmpty(mesh.colors32);
            bool hasNormals = !NullOrEmpty(mesh.normals);
            bool hasTangents = !NullOrEmpty(mesh.tangents);
            bool hasUV = !NullOrEmpty(mesh.uv);
            bool hasUV2 = !NullOrEmpty(mesh.uv2);
            bool hasVertices = !NullOrEmpty(mesh.vertices);

            BoneWeight[] newBoneWeights = !hasBoneWeights ? null : new BoneWeight[numVertices];
            Color[] newColors = !hasColors ? null : new Color[numVertices];
            Color32[] newColors32 = !hasColors32 ? null : new Color32[numVertices];
            Vector3[] newNormals = !hasNormals ? null : new Vector3[numVertices];
            Vector4[] newTangents = !hasTangents ? null : new Vector4[numVertices];
            Vector2[] newUV = !hasUV ? null : new Vector2[numVertices];
            Vector2[] newUV2 = !hasUV2 ? null : new Vector2[numVertices];
            Vector3[] newVertices = new Vector3[numVertices];

            Vector3[] vertices = mesh.vertices;
            BoneWeight[] boneWeights = mesh.boneWeights;
            Color[] colors = mesh.colors;
            Color32[] colors32 = mesh.colors32;
            Vector3[] normals = mesh.normals;
            Vector4[] tangents = mesh.tangents;
            Vector2[] uv = mesh.uv;
            Vector2[] uv2 = mesh.uv2;

            int v = 0;
            int[][] newIndices = new int[mesh.subMeshCount][];
            for (int sm = 0; sm < mesh.subMeshCount; sm++)
            {
                //GetTriangles returns indices corresponding to triangles in submesh
                //GetIndices returns the indices corresponding to the specified MeshTopology (eg. point, lines, etc)
                newIndices[sm] = GetIndices(mesh, sm);

                for (int index = 0; index < newIndices[sm].Length; index++)
                {
                    int i = newIndices[sm][index];
                    if (hasBoneWeights) newBoneWeights[v] = boneWeights[i];
                    if (hasColors) newColors[v] = colors[i];
                    if (hasColors32) newColors32[v] = colors32[i];
                    if (hasNormals) newNormals[v] = normals[i];
                    if (hasTangents) newTangents[v] = tangents[i];
                    if (hasUV) newUV[v] = uv[i];
                    if (hasUV2) newUV2[v] = uv2[i];
                    if (hasVertices) newVertices[v] = vertices[i];
                    newIndices[sm][index] = v;
                    v++;
                }
            }

            // 16-bit indices top out at ushort.MaxValue, so larger results switch to 32-bit before
            // the vertices are assigned.
            if (numVertices > ushort.MaxValue)
                mesh.indexFormat = UnityEngine.Rendering.IndexFormat.UInt32;
            // Vertices are set before SetIndices so the new indices, up to numVertices - 1, are in
            // range when applied.
            mesh.vertices = newVertices;

            mesh.boneWeights = newBoneWeights;
            mesh.colors = newColors;
            mesh.colors32 = newColors32;
            mesh.normals = newNormals;
            mesh.tangents = newTangents;
            mesh.uv = newUV;
            mesh.uv2 = newUV2;

            for (int sm = 0; sm < mesh.subMeshCount; sm++)
            {
                SetIndices(mesh, sm, newIndices[sm]);
            }
        }

        /// <summary>
        /// Reapplies the submesh's existing topology with the rewritten index list.
        /// </summary>
        public static void SetIndices(Mesh mesh, int submesh, int[] tris)
        {
            mesh.SetIndices(tris, mesh.GetTopology(submesh), submesh);
        }

        public static int[] GetIndices(Mesh mesh, int submesh)
        {
            return mesh.GetIndices(submesh);
        }
    }
}
