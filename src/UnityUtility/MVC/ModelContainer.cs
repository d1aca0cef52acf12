using UnityEngine;

namespace Me.EldeLix.UnityUtility.MVC
{
    /// <summary>
    /// Contains a model for deserialization inbetween scenes. As a model can often not be serialized directly by derived classes.
    /// </summary>
    public class ModelContainer : MonoBehaviour
    {
        /// <summary>
        /// Controller finds the carrier by this exact name.
        /// </summary>
        public static string ModelContainerName = "MVC_Model";

        public Model Model { get; private set; }

        public static void CreateModel(Model model)
        {
            GameObject gameObject = new GameObject(ModelContainerName, typeof(ModelContainer));
            ModelContainer container = gameObject.GetComponent<ModelContainer>();
            container.Model = model;
            // Survives the scene load so the next scene's Controller can take the model and
            // destroy the carrier.
            DontDestroyOnLoad(gameObject);
        }
    }
}
