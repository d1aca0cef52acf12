/*
 * Looks up the NameAttribute on a SceneType member by reflection, so SceneType.DreamScene yields
 * the string given in its attribute.
 */
using System;

namespace Me.EldeLix.UnityUtility.MVC
{
    public static class SceneExtensions
    {
        // Paranoia fails when using `type.GetType()` which returns the system-type rather then SceneType.
        private static readonly Type sceneType = typeof(SceneType);

        public static string GetName(this SceneType type)
        {
            var memInfo = sceneType.GetMember(type.ToString());
            object[] attributes = memInfo[0].GetCustomAttributes(typeof(NameAttribute), false);
            foreach (var attribute in attributes)
            {
                if (attribute is NameAttribute name)
                {
                    return name.Name;
                }
            }

            // Reached when the member has no NameAttribute; a value outside the enum fails
            // earlier, since GetMember finds nothing and memInfo[0] throws.
            throw new IndexOutOfRangeException("type");
        }
    }
}
