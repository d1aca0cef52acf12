/*
 * Counts input gestures across scenes. The controller takes its model from the Controller base
 * class, saves it and reads it back once as a check, then subscribes at start to the first
 * InputController it finds. Every gesture callback raises the model's count and logs it. A tap on
 * the popup's Yes collider loads the next scene with the same model, so the count carries over. A
 * tap that hits nothing marks the touched world point at the popup's depth.
 */
using System.Collections;
using Me.EldeLix.UnityUtility;
using Me.EldeLix.UnityUtility.MVC;
using UnityEngine;

namespace Example
{
    /// <summary>The model carried from scene to scene: how many gestures were seen.</summary>
    public class GestureCountModel : Model
    {
        public int Gestures { get; set; }

        public override IEnumerator Initialize()
        {
            yield break;
        }

        /// <summary>
        /// Writes the count as one boxed int through the base class's formatter; the using block
        /// disposes the stream even if serialization throws.
        /// </summary>
        public void Save()
        {
            using (var stream = SaveDat)
            {
                binaryFormatter.Serialize(stream, Gestures);
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException when the stored object is not an int.
        /// </summary>
        public int ReadSaved()
        {
            using (var stream = ReadDat)
            {
                return (int)binaryFormatter.Deserialize(stream);
            }
        }
    }

    /// <summary>The example scenes' controller: it hears the camera's InputController and counts the gestures.</summary>
    public class GestureCountController : Controller, IInputListener
    {
        [SerializeField] private SceneType scene;
        [SerializeField] private Popup popup;

        private GestureCountModel model;

        protected override SceneType GeteSceneForWhichThisControllerIs() => scene;

        protected override Model DefaultObjectWhenNoModelIsPresent()
        {
            Debug.Log("No model container: a new model");
            return new GestureCountModel();
        }

        protected override void InitializeModel(Model model)
        {
            // A model of any other type makes this cast throw.
            this.model = (GestureCountModel)model;
            Debug.Log($"{scene.GetName()}: the model counts {this.model.Gestures} gestures");
            this.model.Save();
            Debug.Log($"Read back from {this.model.ModelPersistedInFile}: {this.model.ReadSaved()} gestures");
        }

        protected override IEnumerator OnStart()
        {
            // Indexing [0] throws when no InputController is live; when there are several, only
            // the first found is subscribed.
            FindObjectsOfType<InputController>()[0].Subscribe(this);
            yield break;
        }

        public void OnSwipeLeft(InputController controller) => Count("Swipe left");
        public void OnSwipeRight(InputController controller) => Count("Swipe right");
        public void OnSwipeUp(InputController controller) => Count("Swipe up");
        public void OnSwipeDown(InputController controller) => Count("Swipe down");
        public void OnHold(InputController controller) => Count("Hold");
        public void OnHoldEnded(InputController controller) => Count("Hold ended");

        public bool OnTap(InputController controller, Collider colliderHit)
        {
            Count("Tap on " + (colliderHit == null ? "nothing" : colliderHit.name));
            if (popup == null)
            {
                return false;
            }
            if (colliderHit == popup.YesCollider)
            {
                // scene + 1 is the next SceneType by number, and passing model carries the count
                // into the new scene.
                Navigator.GoToScene(scene + 1, model);
                return true;
            }
            if (colliderHit == null)
            {
                Camera camera = controller.GetComponent<Camera>();
                // This is the depth from the camera along z: with the camera at z -10 and the
                // popup at z 0 it is 10, so the marked point lies in the popup's plane.
                float distance = popup.transform.position.z - camera.transform.position.z;
                camera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, distance)).Show();
                Debug.Log("Debug cube at " + GameObject.Find("Cube").transform.position);
            }
            return false;
        }

        private void Count(string gesture)
        {
            // model is null until InitializeModel runs, so a gesture reported before that throws.
            model.Gestures++;
            Debug.Log($"{gesture} (gesture {model.Gestures})");
        }
    }
}
