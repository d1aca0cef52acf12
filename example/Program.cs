// Plays Unity's part for the game's scenes: builds each scene's objects as its scene file would,
// then runs one frame of 0.1 s per line of standard input, "x y held" (held: 1 while mouse button 0 is down, else 0).
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using Example;
using Me.EldeLix.UnityUtility;
using Me.EldeLix.UnityUtility.MVC;
using Me.EldeLix.UnityUtility.UI;
using Me.EldeLix.Utility;
using UnityEngine;
using UnityEngine.SceneManagement;

// Models' save files go under the system temp folder; CreateDirectory does nothing when the folder
// already exists.
string dataPath = Path.Combine(Path.GetTempPath(), "unity-scripts-example");
Directory.CreateDirectory(dataPath);
Host.SetPersistentDataPath(dataPath);

// Loading first names the active scene and clears every object not kept, so the objects built
// below form that scene.
SceneManager.LoadScene(SceneType.LoadingScene.GetName());
Camera camera = AddCamera();

GameObject popupObject = new GameObject("Popup");
GameObject content = new GameObject("Content");
content.transform.parent = popupObject.transform;
// Serialized fields are set by name before Awake; the Yes collider sits at world (-2, -1, 0) and
// No at (2, -1, 0).
Popup popup = Host.Add<Popup>(popupObject, ("contentPlaceholder", content),
    ("yesCollider", AddCollider("Yes", -2, popupObject)), ("noCollider", AddCollider("No", 2, popupObject)));

Rotator rotator = Host.Add<Rotator>(new GameObject("Rotator"),
    ("aroundAxis", Axis.Y), ("maxAngle", 45f), ("stepAngle", 30f), ("direction", Signum.Plus));

// A 3 × 3 grid on the xz plane: vertex i is at (i % 3 - 1, 0, i / 3 - 1), so vertex 5 is (1, 0,
// 0). Each of the corners 0, 1, 3 and 4 starts a square of two triangles; corner 4 gives 4, 7, 5
// and 5, 7, 8, for 24 indices in all.
Mesh grid = new Mesh
{
    vertices = Enumerable.Range(0, 9).Select(index => new Vector3(index % 3 - 1, 0, index / 3 - 1)).ToArray(),
    triangles = new[] { 0, 1, 3, 4 }.SelectMany(corner => new[] { 0, 3, 1, 1, 3, 4 }.Select(offset => corner + offset)).ToArray()
};
GameObject wave = new GameObject("Wave");
wave.AddComponent<MeshFilter>().mesh = grid;
Host.Add<WaveMesh>(wave, ("direction", OrientationSide.Right));

GameObject hud = new GameObject("Hud");
HudElement[] hudElements = { AddHudElement("LeftElement", Anchor.Left, -6), AddHudElement("RightElement", Anchor.Right, 6) };
Host.Add<HudController>(hud, ("mainCamera", camera), ("hudDesignedAspectX", 4), ("hudDesignedAspectY", 3),
    ("centeredReferenceGameObject", popupObject)).Initialize();

// Only this first controller gets the popup; controllers built for later scenes have none, so
// their taps are counted but do nothing else.
Host.Add<GestureCountController>(new GameObject("Controller"), ("scene", SceneType.LoadingScene), ("popup", popup));

string builtScene = SceneManager.GetActiveScene().name;
string line;
// number counts every line, skipped ones too, so messages point at the right input line.
for (int number = 1; (line = Console.ReadLine()) != null; number++)
{
    string[] parts = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    // Accepts exactly three tokens: two invariant-culture floats and held as 0 or 1, so "640 360
    // yes" is skipped.
    if (parts.Length != 3 || !float.TryParse(parts[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
        || !float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y) || (parts[2] != "0" && parts[2] != "1"))
    {
        Console.WriteLine($"Line {number} skipped: \"{line}\" is not \"x y held\"");
        continue;
    }
    // The mouse must be set before Frame, whose Input.NextFrame takes it up as this frame's state.
    Host.Mouse(x, y, parts[2] == "1");
    Host.Frame(0.1f);
    // A scene change during the frame, such as a Yes tap, destroyed every object not kept. The new
    // scene therefore gets a fresh camera with its InputController and a controller for the scene
    // whose name matches; First throws if no SceneType has that name.
    if (SceneManager.GetActiveScene().name != builtScene)
    {
        builtScene = SceneManager.GetActiveScene().name;
        Console.WriteLine("Loaded " + builtScene);
        AddCamera();
        SceneType scene = Enum.GetValues<SceneType>().First(type => type.GetName() == builtScene);
        Host.Add<GestureCountController>(new GameObject("Controller"), ("scene", scene));
    }
}

Console.WriteLine("Rotator localRotation " + rotator.transform.localRotation);
string heights = string.Join(", ", grid.vertices.Take(6).Select(vertex => vertex.y.ToString("F3", CultureInfo.InvariantCulture)));
Console.WriteLine($"Wave mesh: {grid.vertices.Length} vertices, first heights {heights}");
foreach (HudElement element in hudElements)
{
    Console.WriteLine($"HUD {element.name} ({element.Anchor}) at {element.transform.position}");
}

static Camera AddCamera()
{
    GameObject cameraObject = new GameObject("Main Camera");
    cameraObject.transform.position = new Vector3(0, 0, -10);
    Camera camera = cameraObject.AddComponent<Camera>();
    Host.SetPixelSize(camera, 1280, 720);
    cameraObject.AddComponent<InputController>();
    return camera;
}

static Collider AddCollider(string name, float x, GameObject parent)
{
    GameObject colliderObject = new GameObject(name);
    colliderObject.transform.position = new Vector3(x, -1, 0);
    colliderObject.transform.parent = parent.transform;
    return colliderObject.AddComponent<Collider>();
}

// This function is not static because it captures hud, which is assigned before its only call.
HudElement AddHudElement(string name, Anchor anchor, float x)
{
    GameObject element = new GameObject(name);
    element.transform.position = new Vector3(x, 4, 0);
    element.transform.parent = hud.transform;
    return Host.Add<HudElement>(element, ("anchor", anchor));
}
