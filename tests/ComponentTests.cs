/*
 * xUnit tests that run HudController, Rotator, WaveMesh and the Show extension on the stub engine.
 * Each test builds objects with Host.Add, which sets named serialized fields before Awake. It then
 * drives frames through Host.Frame where needed and checks positions, rotations or mesh data.
 */
using System;
using System.Linq;
using Me.EldeLix.UnityUtility;
using Me.EldeLix.UnityUtility.UI;
using Me.EldeLix.Utility;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ComponentTests : SceneTest
    {
        [Fact]
        public void HudElementsMoveWithTheirAnchorsToTheWiderScreensEdges()
        {
            GameObject hud = new GameObject("Hud");
            Transform left = AddHudElement(hud.transform, Anchor.Left, -1);
            Transform right = AddHudElement(hud.transform, Anchor.Right, 1);
            Transform center = AddHudElement(hud.transform, Anchor.Center, 0);
            HudController controller = AddHudController(hud);
            controller.Initialize();
            Camera camera = controller.MainCamera;

            // 4:3 at 720 px high is 960 px wide: each side anchor moves (1280 - 960) / 2 px out.
            float shift = camera.ScreenToWorldPoint(new Vector3(160, 360, 10)).x - camera.ScreenToWorldPoint(new Vector3(0, 360, 10)).x;
            // At depth 10 a pixel spans tan 30° × 10 / 360 ≈ 0.01604 world units, so shift ≈ 2.566
            // and left is expected near -3.566.
            Assert.Equal(-1 - shift, left.position.x, 4);
            Assert.Equal(1 + shift, right.position.x, 4);
            Assert.Equal(new Vector3(0, 2, 0), center.position);
        }

        [Fact]
        public void HudElementBelowTheFirstLevelThrows()
        {
            GameObject hud = new GameObject("Hud");
            GameObject group = new GameObject("Group");
            // Parenting the element to a group makes it a grandchild of the HUD, which Initialize
            // is expected to reject with InvalidProgramException.
            group.transform.parent = hud.transform;
            AddHudElement(group.transform, Anchor.Left, 0);
            HudController controller = AddHudController(hud);
            Assert.Throws<InvalidProgramException>(() => controller.Initialize());
        }

        [Fact]
        public void RotatorTurnsBackAtPlusAndMinusMaxAngleUnlessItContinues()
        {
            Rotator turning = AddRotator(continues: false);
            Rotator continuing = AddRotator(continues: true);
            // The expected angles match 10° per frame (80 × 0.125). The turning rotator reaches 30
            // after three frames and 20 after four, then over six more goes 10, 0, -10, -20, -30
            // and back to -20. The continuing one reaches 10 × 10 = 100.
            Frames(4);
            Assert.Equal(20, AngleAboutZ(turning), 3);
            Frames(6);
            Assert.Equal(-20, AngleAboutZ(turning), 3);
            Assert.Equal(100, AngleAboutZ(continuing), 3);
        }

        [Fact]
        public void FacetizeGivesEachTriangleItsOwnVertices()
        {
            Mesh mesh = Quad();
            Mesh original = Quad();
            // The quad's six triangle indices become six vertices in triangle order, each with its
            // corner's colour and uv.
            WaveMesh.Facetize(mesh);
            Assert.Equal(Enumerable.Range(0, 6), mesh.triangles);
            Assert.Equal(original.triangles.Select(index => original.vertices[index]), mesh.vertices);
            Assert.Equal(original.triangles.Select(index => original.colors[index]), mesh.colors);
            Assert.Equal(original.triangles.Select(index => original.uv[index]), mesh.uv);

            // 6 × 11000 = 66000 indices. The stub's vertices setter drops more than 65535 vertices
            // under 16-bit indices, so a length of 66000 shows indexFormat was UInt32 when the
            // vertices were set.
            Mesh large = new Mesh { vertices = original.vertices, triangles = Enumerable.Repeat(original.triangles, 11000).SelectMany(triangles => triangles).ToArray() };
            WaveMesh.Facetize(large);
            Assert.Equal(66000, large.vertices.Length);
        }

        [Fact]
        public void WaveSetsEachHeightFromASineAlongItsDirectionPlusNoise()
        {
            GameObject wave = new GameObject("Wave");
            Mesh mesh = Quad();
            wave.AddComponent<MeshFilter>().mesh = mesh;
            Host.Add<WaveMesh>(wave, ("direction", OrientationSide.Right), ("noiseStrength", 0.5f));
            // Time.time keeps growing over every frame in the process, so the expected heights
            // read it instead of assuming 0.1.
            Host.Frame(0.1f);

            // The quad had four vertices, so six shows the mesh was split per triangle.
            Assert.Equal(6, mesh.vertices.Length);
            foreach (Vector3 vertex in mesh.vertices)
            {
                float sine = (float)Math.Sin(Time.time + vertex.x) * 0.1f;
                float noise = Mathf.PerlinNoise(vertex.x + vertex.z, Mathf.Sin(Time.time * 0.1f)) * 0.5f;
                Assert.Equal(sine + noise, vertex.y, 5);
            }
        }

        [Fact]
        public void ShowPutsADebugCubeAtThePosition()
        {
            new Vector3(1, 2, 3).Show();
            Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("Cube").transform.position);
        }

        private static Transform AddHudElement(Transform parent, Anchor anchor, float x)
        {
            GameObject element = new GameObject(anchor.ToString());
            element.transform.position = new Vector3(x, 2, 0);
            // The stub's parent setter keeps the world position, so the element stays at (x, 2, 0)
            // after parenting.
            element.transform.parent = parent;
            Host.Add<HudElement>(element, ("anchor", anchor));
            return element.transform;
        }

        private static HudController AddHudController(GameObject hud)
        {
            GameObject cameraObject = new GameObject("Camera");
            cameraObject.transform.position = new Vector3(0, 0, -10);
            Camera camera = cameraObject.AddComponent<Camera>();
            // A 1280 × 720 screen is wider than the HUD's designed 4:3, so the side anchors move
            // outward.
            Host.SetPixelSize(camera, 1280, 720);
            return Host.Add<HudController>(hud, ("mainCamera", camera), ("hudDesignedAspectX", 4), ("hudDesignedAspectY", 3),
                ("centeredReferenceGameObject", new GameObject("Reference")));
        }

        private static Rotator AddRotator(bool continues)
        {
            return Host.Add<Rotator>(new GameObject("Rotator"), ("aroundAxis", Axis.Z), ("maxAngle", 30f), ("stepAngle", 80f),
                ("continues", continues), ("direction", Signum.Plus));
        }

        private static float AngleAboutZ(Rotator rotator)
        {
            Quaternion rotation = rotator.transform.localRotation;
            // For a rotation about z only, z = sin(θ/2) and w = cos(θ/2), so this returns θ in
            // degrees. For θ = 100, atan2(sin 50°, cos 50°) = 50°, which doubles to 100.
            return (float)(2 * Math.Atan2(rotation.z, rotation.w) * 180 / Math.PI);
        }

        private static void Frames(int count)
        {
            for (int frame = 0; frame < count; frame++)
            {
                Host.Frame(0.125f);
            }
        }

        private static Mesh Quad()
        {
            // Two triangles share vertices 1 and 2, and each corner has a distinct colour and uv
            // so that copies can be traced to their source.
            return new Mesh
            {
                vertices = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 0, 1), new Vector3(1, 0, 1) },
                triangles = new[] { 0, 2, 1, 1, 2, 3 },
                colors = new[] { new Color(0, 0, 0, 1), new Color(1, 0, 0, 1), new Color(0, 1, 0, 1), new Color(0, 0, 1, 1) },
                uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) }
            };
        }
    }
}
