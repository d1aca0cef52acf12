/*
 * Drives an InputController on a camera with scripted mouse frames and checks which gesture
 * callbacks reach the subscribed listeners, and in what order. All listeners in a test append
 * "name:event" strings to one shared list, so one assertion checks both who heard an event and the
 * order. Mouse sets the mouse state and runs one frame for each step. Tap is a press frame and
 * then a release frame at the same point.
 */
using System;
using System.Collections.Generic;
using Me.EldeLix.UnityUtility;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class GestureTests : SceneTest
    {
        /// <summary>
        /// Shared by every Listener in a test, so entries from different listeners interleave in
        /// the order the controller calls them.
        /// </summary>
        private readonly List<string> heard = new List<string>();
        private readonly InputController input;

        public GestureTests()
        {
            GameObject cameraObject = new GameObject("Camera");
            // At z = -10 the camera is in front of the colliders that the tap test places at z = 0
            // and z = 5.
            cameraObject.transform.position = new Vector3(0, 0, -10);
            cameraObject.AddComponent<Camera>();
            input = cameraObject.AddComponent<InputController>();
            Host.Frame(0.1f);
        }

        [Theory]
        [InlineData(-150, 20, "a:SwipeLeft")]
        [InlineData(150, -20, "a:SwipeRight")]
        [InlineData(20, 150, "a:SwipeUp")]
        [InlineData(-20, -150, "a:SwipeDown")]
        public void DragPast100PixelsSwipesTowardsIt(float dx, float dy, string expected)
        {
            Listen("a");
            // The second frame covers half the offset and the third covers all of it, then the
            // button is released in place. With dx = -150 and dy = 20 the horizontal leftward move
            // dominates, so a single SwipeLeft is expected.
            Mouse((640, 360, true), (640 + dx / 2, 360 + dy / 2, true), (640 + dx, 360 + dy, true), (640 + dx, 360 + dy, false));
            Assert.Equal(new[] { expected }, heard);
        }

        [Fact]
        public void TapHandsTheNearestColliderToTheLastSubscribedFirstUntilOneTakesIt()
        {
            AddCollider("Far", 5);
            AddCollider("Near", 0);
            Listen("a");
            Listen("b", consumesTap: true);
            Listen("c");
            Tap(640, 360);
            Tap(0, 0);
            // Near at z = 0 is closer to the camera than Far at z = 5. c was subscribed last, so
            // it hears first. b returns true, so a never hears either tap. Tap(0, 0) hits no
            // collider and arrives as null in the same c-then-b order.
            Assert.Equal(new[] { "c:Tap Near", "b:Tap Near", "c:Tap null", "b:Tap null" }, heard);
        }

        [Fact]
        public void PressHeldStillIsAHoldThatEndsOnRelease()
        {
            Listen("a");
            Mouse((640, 360, true), (645, 360, true));
            // Two held frames with a 5-pixel move have not produced a Hold yet.
            Assert.Empty(heard);
            Mouse((645, 362, true), (645, 362, false));
            Assert.Equal(new[] { "a:Hold", "a:HoldEnded" }, heard);
        }

        [Fact]
        public void ButtonHeldWhenItStartsIsIgnoredUntilLetGo()
        {
            // The button is already down before the late controller exists.
            Host.Mouse(640, 360, true);
            InputController late = new GameObject("Late camera", typeof(Camera), typeof(InputController)).GetComponent<InputController>();
            late.Subscribe(new Listener("late", false, heard));
            Mouse((640, 360, true), (640, 360, true), (640, 360, true), (900, 360, true), (900, 360, false));
            // The whole press, including a 260-pixel drag, yields nothing because it began before
            // the controller existed. Only the next full press and release counts.
            Assert.Empty(heard);
            Tap(640, 360);
            Assert.Equal(new[] { "late:Tap null" }, heard);
        }

        [Fact]
        public void ExclusivePermissionRoutesToThatListenerAloneUntilRevoked()
        {
            Listen("a");
            input.SetExclusivePermission(new Listener("only", false, heard));
            Tap(640, 360);
            input.RevokeExclusivePermissions();
            Tap(640, 360);
            Assert.Equal(new[] { "only:Tap null", "a:Tap null" }, heard);
        }

        [Fact]
        public void UnsubscribedListenerHearsNoMoreAndNullIsRefused()
        {
            input.Unsubscribe(Listen("a"));
            Listen("b");
            Tap(640, 360);
            Assert.Equal(new[] { "b:Tap null" }, heard);
            Assert.Throws<ArgumentNullException>(() => input.Subscribe(null));
        }

        private Listener Listen(string name, bool consumesTap = false)
        {
            Listener listener = new Listener(name, consumesTap, heard);
            input.Subscribe(listener);
            return listener;
        }

        private static void AddCollider(string name, float z)
        {
            new GameObject(name, typeof(Collider)).transform.position = new Vector3(0, 0, z);
        }

        private static void Tap(float x, float y)
        {
            Mouse((x, y, true), (x, y, false));
        }

        private static void Mouse(params (float x, float y, bool held)[] frames)
        {
            foreach ((float x, float y, bool held) in frames)
            {
                Host.Mouse(x, y, held);
                Host.Frame(0.1f);
            }
        }

        private class Listener(string name, bool consumesTap, List<string> heard) : IInputListener
        {
            public void OnSwipeLeft(InputController controller) => heard.Add(name + ":SwipeLeft");
            public void OnSwipeRight(InputController controller) => heard.Add(name + ":SwipeRight");
            public void OnSwipeUp(InputController controller) => heard.Add(name + ":SwipeUp");
            public void OnSwipeDown(InputController controller) => heard.Add(name + ":SwipeDown");
            public void OnHold(InputController controller) => heard.Add(name + ":Hold");
            public void OnHoldEnded(InputController controller) => heard.Add(name + ":HoldEnded");

            /// <summary>
            /// Returning true stops the tap here; listeners after this one do not hear it.
            /// </summary>
            public bool OnTap(InputController controller, Collider colliderHit)
            {
                heard.Add($"{name}:Tap {colliderHit?.name ?? "null"}");
                return consumesTap;
            }
        }
    }
}
