/*
 * Turns left mouse button input into swipe, tap and hold events for subscribed IInputListener
 * objects. Update passes each frame's delta time to MouseUpdateAnalysis, a small state machine
 * over isGestureStarted, isGestureFired and isHolding. A press starts a gesture, and moving more
 * than 100 pixels fires one swipe. Staying within 10 pixels until the delay elapses fires a hold,
 * and the release either fires a tap if nothing fired yet or ends the hold. Every event goes to
 * ActiveInputListeners newest first, and while an exclusive listener is set it is the only one
 * called.
 */
using Me.EldeLix.Utility;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Me.EldeLix.UnityUtility
{
    /// <summary>
    /// Listens to all input and calls the methods on all gameobjects (by searching for them and caching found objects).
    /// </summary>
    [RequireComponent(typeof(Camera))]
    public class InputController : MonoBehaviour
    {
        private const bool KeyboardTest = false;

        /// <summary>
        /// Seconds the pointer must stay within 10 pixels of the press point before the press
        /// becomes a hold; releasing sooner gives a tap.
        /// </summary>
        [SerializeField] private float delayBeforeRecognisingGestureAsTapInSeconds = 0.21f;

        /// <summary>
        /// Screen-space reference directions for OnSwipeThresholdPassed; Input.mousePosition grows
        /// upward in y, so UpDirection is (0, 1, 0).
        /// </summary>
        private Vector3 UpDirection = new Vector3(0, 1, 0);
        private Vector3 LeftDirection = new Vector3(-1, 0, 0);
        private Vector3 RightDirection = new Vector3(1, 0, 0);
        private Vector3 DownDirection = new Vector3(0, -1, 0);

        private bool isGestureStarted;
        /// <summary>
        /// Set once a swipe or hold fires and cleared only on release, so each press yields at most
        /// one swipe or hold and never a tap after one.
        /// </summary>
        private bool isGestureFired;
        private bool isHolding;
        private Vector3 mouseStartDrag;
        private float timeSinceGestureStarted;
        /// <summary>
        /// Wrapped in a one-element list so ActiveInputListeners can return it in place of
        /// inputListeners without the Invoke loops knowing the difference.
        /// </summary>
        private List<IInputListener> exclusivePermissionListener;
        private bool isExclusiveListenerSet;
        /// <summary>
        /// True while a press that was already down at Start is still held; MouseUpdateAnalysis
        /// ignores input until it is released.
        /// </summary>
        private bool shouldWaitForRelease = false;

        private List<IInputListener> inputListeners = new List<IInputListener>();
        public List<IInputListener> ActiveInputListeners => isExclusiveListenerSet ? exclusivePermissionListener : inputListeners;
        private Collider[] sceneColliders;
        private Camera inputCamera;

        public void Start()
        {
            // Wait for user to release his finger/mouse in the mainScene, before enabling swipe control
            if (Input.GetMouseButton(0))
            {
                shouldWaitForRelease = true;
            }

            inputCamera = GetComponent<Camera>();
        }

        public void Update()
        {
            MouseUpdateAnalysis(Time.deltaTime);
        }

        /// <summary>
        /// Duplicates are allowed; a listener added twice is notified twice per event.
        /// </summary>
        public void Subscribe(IInputListener listener)
        {
            if (listener == null)
                throw new ArgumentNullException("listener");

            inputListeners.Add(listener);
        }

        /// <summary>
        /// Removes every entry equal to listener, walking backwards so RemoveAt never shifts an
        /// unvisited item; only inputListeners is searched, not the exclusive list.
        /// </summary>
        public void Unsubscribe(IInputListener listener)
        {
            for (int index = inputListeners.Count - 1; index >= 0; index--)
            {
                if (inputListeners[index].Equals(listener))
                {
                    inputListeners.RemoveAt(index);
                }
            }

        }

        /// <summary>
        /// Replaces any earlier exclusive listener; inputListeners keeps its subscriptions and is
        /// used again after RevokeExclusivePermissions.
        /// </summary>
        public void SetExclusivePermission(IInputListener listener)
        {
            exclusivePermissionListener = new List<IInputListener>() { listener };
            isExclusiveListenerSet = true;
        }

        public void RevokeExclusivePermissions()
        {
            exclusivePermissionListener = null;
            isExclusiveListenerSet = false;
        }
        #region Keyboard

        private void KeyboardAnalysis()
        {
            if (Input.GetKeyDown(KeyCode.LeftArrow))
            {
                InvokeSwipeLeft();
            }

            if (Input.GetKeyDown(KeyCode.RightArrow))
            {
                InvokeSwipeRight();
            }

            if (Input.GetKeyDown(KeyCode.DownArrow))
            {
                InvokeSwipeDown();
            }

            if (Input.GetKeyDown(KeyCode.Alpha0))
            {
                InvokeTapCollider(null);
            }
            if (Input.GetKeyDown(KeyCode.UpArrow))
            {
                InvokeHold();
            }
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                InvokeHoldEnd();
            }

            for (int i = 1; i <= sceneColliders.Length; ++i)
            {
                if (Input.GetKeyDown(KeyCode.Alpha0 + i))
                {
                    InvokeTapCollider(sceneColliders[i - 1]);
                }
            }
            if (Input.GetKeyDown(KeyCode.R))
            {
                sceneColliders = GameObject.FindObjectsOfType<Collider>();
                Debug.Log(sceneColliders.Length);
            }
            if (Input.GetKeyDown(KeyCode.P))
            {
                ScreenCapture.CaptureScreenshot("Shots" + System.IO.Path.DirectorySeparatorChar + "shotAt" + DateTime.Now.Ticks + ".png", 2);
            }
        }
        #endregion

        #region Regular Mouse

        /// <summary>
        /// With the default 0.21 s delay: press, stay still for 0.21 s, then release gives OnHold
        /// then OnHoldEnded; press, drag 150 pixels, then release gives one swipe; press, drift 50
        /// pixels, then release gives a tap, because the 10 to 100 pixel band fires nothing.
        /// </summary>
        private void MouseUpdateAnalysis(float deltaTime)
        {
            if (shouldWaitForRelease)
            {
                if (!Input.GetMouseButtonUp(0))
                {
                    return;
                }

                // The release frame that clears the flag is not analysed further, so the
                // carried-over press never turns into a tap.
                shouldWaitForRelease = false;
            }
            else
            {
                // The !isGestureStarted guard keeps a second press during an open gesture from
                // resetting its start point and timer.
                if (Input.GetMouseButtonDown(0) && !isGestureStarted)
                {
                    mouseStartDrag = Input.mousePosition;
                    isGestureStarted = true;
                    timeSinceGestureStarted = 0f;
                }

                if (isGestureStarted && !isGestureFired)
                {
                    timeSinceGestureStarted += deltaTime;
                    // Only the magnitude of diff is used below, so the order of the VectorTo
                    // operands does not matter here.
                    var diff = Input.mousePosition.VectorTo(mouseStartDrag);

                    if (diff.magnitude > 100)
                    {
                        isGestureFired = true;
                        OnSwipeThresholdPassed();
                    }
                    else if (diff.magnitude < 10 && timeSinceGestureStarted >= delayBeforeRecognisingGestureAsTapInSeconds)
                    {
                        isGestureFired = true;
                        isHolding = true;

                        InvokeHold();
                    }
                }

                // On release, if no gesture fired, this is a tap at the current pointer; otherwise
                // the fired flag is reset, and a hold, if any, is closed with OnHoldEnded.
                if (Input.GetMouseButtonUp(0))
                {
                    if (!isGestureFired)
                    {
                        InvokeTap();
                    }
                    else
                    {
                        isGestureFired = false;

                        if(isHolding)
                        {
                            isHolding = false;
                            InvokeHoldEnd();
                        }
                    }

                    isGestureStarted = false;
                }
            }
        }
        #endregion
        /// <summary>
        /// Tests left, right, down and up in that order and fires only the first whose absolute
        /// AngleWith value is under 45; if none is, no swipe fires, yet isGestureFired is already
        /// set, so the release will not tap either.
        /// </summary>
        private void OnSwipeThresholdPassed()
        {
            const float fortyFiveDegrees = 45;

            float leftAngle = mouseStartDrag.VectorTo(Input.mousePosition).AngleWith(LeftDirection);
            float rightAngle = mouseStartDrag.VectorTo(Input.mousePosition).AngleWith(RightDirection);
            float downAngle = mouseStartDrag.VectorTo(Input.mousePosition).AngleWith(DownDirection);
            float upAngle = mouseStartDrag.VectorTo(Input.mousePosition).AngleWith(UpDirection);

            if (Math.Abs(leftAngle) < fortyFiveDegrees)
            {
                InvokeSwipeLeft();
            }
            else if (Math.Abs(rightAngle) < fortyFiveDegrees)
            {
                InvokeSwipeRight();
            }
            else if (Math.Abs(downAngle) < fortyFiveDegrees)
            {
                InvokeSwipeDown();
            }
            else if (Math.Abs(upAngle) < fortyFiveDegrees)
            {
                InvokeSwipeUp();
            }
        }

        private void InvokeSwipeLeft()
        {
            // All Invoke loops run from the last listener to the first, so newer subscribers hear
            // events first, and a listener may unsubscribe itself mid-loop without others being
            // skipped.
            for (int index = ActiveInputListeners.Count - 1; index >= 0; index--)
            {
                ActiveInputListeners[index].OnSwipeLeft(this);
            }
        }

        private void InvokeSwipeRight()
        {
            for (int index = ActiveInputListeners.Count - 1; index >= 0; index--)
            {
                ActiveInputListeners[index].OnSwipeRight(this);
            }
        }

        private void InvokeSwipeDown()
        {
            for (int index = ActiveInputListeners.Count - 1; index >= 0; index--)
            {
                ActiveInputListeners[index].OnSwipeDown(this);
            }
        }

        private void InvokeSwipeUp()
        {
            for (int index = ActiveInputListeners.Count - 1; index >= 0; index--)
            {
                ActiveInputListeners[index].OnSwipeUp(this);
            }
        }

        private void InvokeTap()
        {
            // The ray goes from inputCamera through the pointer; hitCollider is the nearest
            // collider hit, or null when the ray hits nothing.
            Ray ray = inputCamera.ScreenPointToRay(Input.mousePosition);
            var hitCollider = Physics.Raycast(ray, out RaycastHit hit) ? hit.collider : null;
            InvokeTapCollider(hitCollider);
        }

        private void InvokeTapCollider(Collider hitCollider)
        {
            bool isInputConsumed = false;
            // Stops at the first listener whose OnTap returns true, so older listeners never see a
            // consumed tap.
            for (int index = ActiveInputListeners.Count - 1; index >= 0 && !isInputConsumed; index--)
            {
                isInputConsumed = ActiveInputListeners[index].OnTap(this, hitCollider);
            }
        }
        private void InvokeHold()
        {
            for (int index = ActiveInputListeners.Count - 1; index >= 0; index--)
            {
                ActiveInputListeners[index].OnHold(this);
            }
        }

        private void InvokeHoldEnd()
        {
            for (int index = ActiveInputListeners.Count - 1; index >= 0; index--)
            {
                ActiveInputListeners[index].OnHoldEnded(this);
            }
        }           
    }
}
