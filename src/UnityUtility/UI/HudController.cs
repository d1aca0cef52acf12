using Me.EldeLix.Utility;
using System;
using UnityEngine;

namespace Me.EldeLix.UnityUtility.UI
{
    /// <summary>
    /// The HudController takes care of scaling up elements which are designed for less screenresolution that is actually present on the screen.
    /// It also provides anchors (Each tagged by the <c>Anchor</c> enum.)
    /// </summary>
    /// <remarks>
    /// This is a nice utility for scaling up an interface to the ScreenResolution while maintaining the relative spacial alignment as visible in the IDE.
    /// If one is specifically targeting a device, then one can choose to have an isomorph hud and set specific aspects.
    /// For a PC-game where relative behavor is more important then this utility is very usefull.
    /// </remarks>
    public class HudController : MonoBehaviour
    {
        [SerializeField] private Camera mainCamera;

        /// <summary>
        /// Specify the width and height of the screenresolution as you intended it.
        /// Hud elements will be scaled by a factor of <c>(actual screenresolutioon) / hudLayoutPixelSize</c>, to adapt to other-sized screens
        /// E.g. width 480 x height 320;
        /// </summary>
        [SerializeField] private int hudDesignedAspectX;
        [SerializeField] private int hudDesignedAspectY;
        
        [SerializeField] private GameObject centeredReferenceGameObject;

        private GameObject[] anchorMap;
        private Vector3[] anchorToIntendedPositionMap;

        public Camera MainCamera => mainCamera;

        /// <summary>
        /// Call once: after the first run the elements sit under anchors, so a second run throws at
        /// the first-level check.
        /// </summary>
        public void Initialize()
        {
            SetAnchors();
        }

        private void SetAnchors()
        {
            anchorMap = new GameObject[Enum.GetValues(typeof(Anchor)).Length];
            anchorToIntendedPositionMap = new Vector3[anchorMap.Length];

            // Used as the ScreenToWorldPoint depth, which is measured along the camera's forward
            // axis.
            float distanceToPerpendicularLine = mainCamera.transform.position.VectorTo(centeredReferenceGameObject.transform.position).magnitude;

            for (int index = 0; index < anchorMap.Length; index++)
            {
                GameObject anchor = new GameObject(((Anchor)index).ToString());
                anchor.transform.parent = transform;

                Vector3 position;
                Vector3 intendedPosition;

                // Width the designed aspect takes at the current height, computed in integers so
                // the fraction is dropped. hudDesignedAspectY must be non-zero. Example: 480x320
                // on 1920x1080 gives 1080*480/320 = 1620, leaving 150 px on each side.
                float actualWidth = mainCamera.pixelHeight * hudDesignedAspectX / hudDesignedAspectY;
                float centerOfScreenX = mainCamera.pixelWidth/2f;

                // index is cast to Anchor, so the values must run 0 to 3 without gaps; a new value
                // needs a case here.
                switch ((Anchor)index)
                {
                    case Anchor.None:
                    case Anchor.Center:
                        position =         new Vector3(centerOfScreenX,                            mainCamera.pixelHeight / 2f, distanceToPerpendicularLine);
                        intendedPosition = position;
                        break;
                    case Anchor.Left:
                        position =         new Vector3(centerOfScreenX - actualWidth / 2f, mainCamera.pixelHeight / 2f, distanceToPerpendicularLine);
                        // Intended positions are the real screen edges.
                        intendedPosition = new Vector3(0,                                  mainCamera.pixelHeight / 2f, distanceToPerpendicularLine);
                        break;
                    case Anchor.Right:
                        position =         new Vector3(centerOfScreenX + actualWidth / 2f, mainCamera.pixelHeight / 2f, distanceToPerpendicularLine);
                        intendedPosition = new Vector3(mainCamera.pixelWidth,              mainCamera.pixelHeight / 2f, distanceToPerpendicularLine);
                        break;
                    default:
                        throw new InvalidOperationException("all cases should have been set");
                }

                // Anchors start at the designed layout's edges, so elements keep their editor
                // offsets from those edges.
                anchor.transform.position = mainCamera.ScreenToWorldPoint(position);

                anchorMap[index] = anchor;
                anchorToIntendedPositionMap[index] = mainCamera.ScreenToWorldPoint(intendedPosition);
            }

            HudElement[] allHudElements = GetComponentsInChildren<HudElement>(true);
            foreach (var hudElement in allHudElements)
            {
                // Inactive elements are included; any HudElement that is not a direct child aborts
                // the setup.
                if (hudElement.gameObject.transform.parent != transform)
                {
                    throw new InvalidProgramException("Only first level children of the hud should be hud elements");
                }
                // Setting parent keeps the world position.
                hudElement.gameObject.transform.parent = anchorMap[(int)hudElement.Anchor].transform;
            }

            // Moving anchors only after reparenting shifts each element by its edge's offset; e.g.
            // in the 1920x1080 case, Left moves 150 px left, Right moves 150 px right, and Center
            // stays.
            for (int index = 0; index < anchorMap.Length; index++)
            {
                anchorMap[index].transform.position = anchorToIntendedPositionMap[index];
            }
        }
    }
}
