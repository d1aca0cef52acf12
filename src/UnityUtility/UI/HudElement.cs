/*
 * Tags a HUD child with the anchor HudController reparents it under; the values index
 * HudController's anchor array, so they must stay 0 to 3 in order.
 */
using Me.EldeLix.Utility;
using UnityEngine;

namespace Me.EldeLix.UnityUtility.UI
{
    public enum Anchor
    {
        None = 0,
        Left = 1,
        Right = 2,
        Center = 3,
    }

    public class HudElement : MonoBehaviour
    {
        [SerializeField] private Anchor anchor;
        public Anchor Anchor
        {
            get { return anchor; }
            set { anchor = value; }
        }
    }
}
