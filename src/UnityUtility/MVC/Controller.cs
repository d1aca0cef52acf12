/*
 * Base scene controller whose Start coroutine takes the model handed over by ModelContainer, or
 * the subclass default when no container exists. It gives the model its persistent data path and
 * waits for Initialize, then calls InitializeModel and waits for OnStart.
 */
using System.Collections;
using UnityEngine;

namespace Me.EldeLix.UnityUtility.MVC
{
    public abstract class Controller : MonoBehaviour
    {
        private IEnumerator Start()
        {
            GameObject containerGameObject = GameObject.Find(ModelContainer.ModelContainerName);
            Model model;
            if (containerGameObject == null)
            {
                model = DefaultObjectWhenNoModelIsPresent();
            }
            else
            {
                model = containerGameObject.GetComponent<ModelContainer>().Model;
                // Destroyed after reading so a later scene's lookup by name cannot find this stale
                // container.
                Destroy(containerGameObject);
            }

            model.PersistantDataPath = Application.persistentDataPath;
            yield return model.Initialize();

            InitializeModel(model);

            yield return OnStart();
        }

        protected abstract SceneType GeteSceneForWhichThisControllerIs();

        protected abstract void InitializeModel(Model model);
        
        protected abstract Model DefaultObjectWhenNoModelIsPresent();

        protected abstract IEnumerator OnStart();
    }
}
