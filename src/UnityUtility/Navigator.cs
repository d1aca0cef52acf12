/*
 * Parks the model in a ModelContainer that survives the load, then loads the scene named by the
 * type; the new scene's Controller collects it.
 */
using Me.EldeLix.UnityUtility.MVC;
using UnityEngine.SceneManagement;

namespace Me.EldeLix.UnityUtility
{
    public static class Navigator
    {
        public static void GoToScene(SceneType type, Model model)
        {
            ModelContainer.CreateModel(model);
            SceneManager.LoadScene(type.GetName());
        }
    }
}
