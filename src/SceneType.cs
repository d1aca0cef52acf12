/*
 * Loadable scenes; each member's NameAttribute string is what GetName returns and Navigator passes
 * to SceneManager.LoadScene, so it must match a scene in the build.
 */
using Me.EldeLix.UnityUtility.MVC;

public enum SceneType
{
    [Name("LoadingScene")] LoadingScene,
    [Name("TheAwakeningScene")] TheAwakeningScene,
    [Name("GravityPullScene")] GravityPullScene,
    [Name("AtmosphereEntranceScene")] AtmosphereEntranceScene,
    [Name("ShipTiltScene")] ShipTiltScene,
    [Name("LandingScene")] LandingScene,
    [Name("ItemPickUpScene")] ItemPickUpScene,
    [Name("EarthLandingScene")] EarthLandingScene,
    [Name("OutroScene")] OutroScene,
    [Name("DreamScene")] DreamScene
}
