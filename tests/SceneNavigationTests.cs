/*
 * Checks how a Model reaches a scene's Controller, either carried through Navigator.GoToScene or
 * built by the controller's own default when none was carried. CallsModel logs each lifecycle call
 * it receives, so one list assertion fixes the order Initialize, InitializeModel, OnStart. It also
 * covers the model's save-file streams and the scene names that SceneType gives.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Me.EldeLix.UnityUtility;
using Me.EldeLix.UnityUtility.MVC;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Tests
{
    public class SceneNavigationTests : SceneTest
    {
        [Fact]
        public void GoToSceneCarriesTheModelToTheNextScenesController()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            Host.SetPersistentDataPath(folder);
            CallsModel model = new CallsModel();
            Navigator.GoToScene(SceneType.GravityPullScene, model);
            Assert.Equal("GravityPullScene", SceneManager.GetActiveScene().name);

            RecordingController controller = new GameObject("Controller").AddComponent<RecordingController>();
            // The controller takes up the carried model during this frame. Afterwards the object
            // named ModelContainerName is expected to be gone.
            Host.Frame(0.1f);
            Assert.Same(model, controller.Model);
            Assert.Null(GameObject.Find(ModelContainer.ModelContainerName));
            Assert.Equal(folder, model.PersistantDataPath);
            Assert.Equal(new[] { "Initialize", "InitializeModel", "OnStart" }, model.Calls);
        }

        [Fact]
        public void WithoutAContainerTheControllerStartsFromTheDefaultModel()
        {
            RecordingController controller = new GameObject("Controller").AddComponent<RecordingController>();
            Host.Frame(0.1f);
            // Default comes first because DefaultObjectWhenNoModelIsPresent adds it when it builds
            // the model, before any lifecycle call.
            Assert.Equal(new[] { "Default", "Initialize", "InitializeModel", "OnStart" }, controller.Model.Calls);
        }

        [Fact]
        public void DataWrittenToSaveDatReadsBackFromTheModelsFile()
        {
            string folder = Directory.CreateTempSubdirectory().FullName;
            CallsModel model = new CallsModel { PersistantDataPath = folder };
            model.Write(42);
            // The test expects the save file to be CallsModel.json inside PersistantDataPath.
            Assert.True(File.Exists(Path.Combine(folder, "CallsModel.json")));
            Assert.Equal(42, model.Read());
        }

        [Fact]
        public void EachSceneTypeGivesItsSceneName()
        {
            Assert.All(Enum.GetValues<SceneType>(), type => Assert.Equal(type.ToString(), type.GetName()));
        }

        private class CallsModel : Model
        {
            public List<string> Calls { get; } = new List<string>();

            public override IEnumerator Initialize()
            {
                Calls.Add("Initialize");
                yield break;
            }

            public void Write(int value)
            {
                // The stream is disposed at the end of this block, before Read opens the file
                // again.
                using (FileStream stream = SaveDat)
                {
                    binaryFormatter.Serialize(stream, value);
                }
            }

            public int Read()
            {
                using (FileStream stream = ReadDat)
                {
                    return (int)binaryFormatter.Deserialize(stream);
                }
            }
        }

        private class RecordingController : Controller
        {
            public CallsModel Model { get; private set; }

            protected override SceneType GeteSceneForWhichThisControllerIs() => SceneType.GravityPullScene;

            protected override Model DefaultObjectWhenNoModelIsPresent() => new CallsModel { Calls = { "Default" } };

            protected override void InitializeModel(Model model)
            {
                // The cast holds because both the carried model and the default model are
                // CallsModel instances.
                Model = (CallsModel)model;
                Model.Calls.Add("InitializeModel");
            }

            protected override IEnumerator OnStart()
            {
                Model.Calls.Add("OnStart");
                yield break;
            }
        }
    }
}
