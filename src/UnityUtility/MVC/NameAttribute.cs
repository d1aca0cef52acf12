/*
 * Attribute holding a string name, read by SceneExtensions.GetName for SceneType members.
 */
using System;

namespace Me.EldeLix.UnityUtility.MVC
{
    class NameAttribute : Attribute
    {
        public string Name { get; private set; }

        public NameAttribute(string name)
        {
            Name = name;
        }
    }


}
