using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The stand-in engine's scene is one for the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts each test in an empty scene with the mouse button let go.</summary>
    public abstract class SceneTest
    {
        protected SceneTest()
        {
            SceneManager.LoadScene("Test");
            Host.Mouse(0, 0, false);
            Host.Frame(0.1f);
        }
    }
}
