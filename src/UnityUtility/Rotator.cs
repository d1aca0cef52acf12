/*
 * Rocks or spins a transform about one local axis, relative to its rotation at Awake. Awake turns
 * the Axis setting into a unit vector. Update advances currentAngle by stepAngle degrees per
 * second in the sign of direction and reapplies it on top of the start rotation.
 */
using UnityEngine;
using Me.EldeLix.Utility;
using System;

namespace Me.EldeLix.UnityUtility
{
    public enum Axis
    {
        X, Y, Z
    }

    public class Rotator : MonoBehaviour
    {
        [SerializeField]
        private Axis aroundAxis;

        [SerializeField]
        private float maxAngle;

        [SerializeField]
        private float stepAngle;

        [SerializeField]
        private bool continues;

        [SerializeField]
        private Signum direction;

        private float currentAngle;

        private Vector3 rotationAxis;

        private Quaternion startRotation;

        void Awake()
        {
            switch (aroundAxis)
            {
                case Axis.X:
                    rotationAxis = new Vector3(1, 0, 0);
                    break;
                case Axis.Y:
                    rotationAxis = new Vector3(0, 1, 0);
                    break;
                case Axis.Z:
                    rotationAxis = new Vector3(0, 0, 1);
                    break;
                default:
                    throw new InvalidOperationException("there should always be case for the axis");
            }

            startRotation = transform.localRotation;
            currentAngle = 0;
        }

        private void Update()
        {
            currentAngle += ((int)direction) * stepAngle * Time.deltaTime;
            if (!continues)
            {
                // Without continues, the angle swings between -maxAngle and +maxAngle and reverses
                // only after reaching a bound, so it can pass a bound by up to one frame's step;
                // with step 30 and max 45 it takes 1.5 s from 0 to 45, then 3 s to -45.
                if (currentAngle >= maxAngle)
                {
                    direction = Signum.Minus;
                }
                else if (currentAngle <= -maxAngle)
                {
                    direction = Signum.Plus;
                }
            }

            transform.localRotation = startRotation * Quaternion.AngleAxis(currentAngle, rotationAxis);
        }
    }
}
