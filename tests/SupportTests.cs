/*
 * Most tests reset Host, build components by hand, and drive them with synthetic input or plain
 * frames. Each input helper sets one kind of input and advances a frame, and Drag spreads press,
 * move and release over three frames. SceneCameraSetup places a scene camera at height 10 under a
 * manager that bounds x and z to -5..5 and fov to 20..60, passing a callback that records the
 * manager's bools. The remaining tests cover sound, pooling, drag release, update order, scene
 * loading and equality.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RtsBattle;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SupportTests
    {
        /// <summary>
        /// Both append to one shared list, so the order of DynamicList's step and an ordinary
        /// Update can be read back.
        /// </summary>
        class Recorder : DynamicObjList { public List<string> m_log; public override void OnUpdate() { m_log.Add("list"); } }

        class Updater : MonoBehaviour { public List<string> m_log; void Update() { m_log.Add("update"); } }

        /// <summary>
        /// Each x becomes one touch at y 0, so the spread of the xs is the pinch distance; no
        /// arguments leaves no touches.
        /// </summary>
        static void Pinch(params float[] xs)
        {
            Host.SetTouches(Array.ConvertAll(xs, x => new Touch { position = new Vector2(x, 0) }));
            Host.Frame();
        }

        static void Scroll(float delta)
        {
            Host.SetScroll(delta);
            Host.Frame();
        }

        static CameraManager SceneCameraSetup(List<bool> heard, out Camera cam)
        {
            var go = new GameObject("scene_camera");
            cam = go.AddComponent<Camera>();
            go.AddComponent<SceneCamera>();
            go.AddComponent<Animator>().runtimeAnimatorController = new RuntimeAnimatorController();
            go.transform.position = new Vector3(0, 10, 0);
            var manager = new GameObject("Game").AddComponent<CameraManager>();
            manager.InitSceneCamera(b => heard.Add(b));
            manager.SceneCameraMin = new Vector3(-5, 0, -5);
            manager.SceneCameraMax = new Vector3(5, 0, 5);
            manager.SceneCameraMinFov = 20;
            manager.SceneCameraMaxFov = 60;
            return manager;
        }

        static void Drag(float from_x, float to_x)
        {
            Host.SetMousePosition(new Vector3(from_x, 100, 0));
            Host.SetMouseButton(0, true);
            Host.Frame();
            Host.SetMousePosition(new Vector3(to_x, 100, 0));
            Host.Frame();
            Host.SetMouseButton(0, false);
            Host.Frame();
        }

        [Fact]
        public void CameraManagerPansAndZoomsTheSceneCameraFromInput()
        {
            Host.Reset();
            var heard = new List<bool>();
            Camera cam;
            var manager = SceneCameraSetup(heard, out cam);

            // 40 px at full fov: 40 / 4 / 8 = 1.25 units against the drag.
            Drag(100, 140);
            Assert.Equal(-1.25f, cam.transform.position.x, 4);
            Assert.Equal(new[] { false, true }, heard);
            // 1000 px would be 1000 / 4 / 8 = 31.25 units, so x stops at the -5 bound while y and
            // z keep their values.
            Drag(100, 1100);
            Assert.Equal(new Vector3(-5, 10, 0), cam.transform.position);

            heard.Clear();
            // With dragging off, neither a drag nor a scroll moves the camera, changes fov or
            // reports to heard.
            manager.SetMapDraggable(false);
            Drag(1100, 100);
            Scroll(1);
            Assert.Equal(-5, cam.transform.position.x);
            Assert.Equal(60, cam.fieldOfView);
            Assert.Empty(heard);
            manager.SetMapDraggable(true);

            // One scroll step takes fov from 60 to 45, a 15 degree step; a scroll of 10 is clamped
            // at the minimum of 20.
            Scroll(1);
            Assert.Equal(45, cam.fieldOfView, 4);
            Scroll(10);
            Assert.Equal(20, cam.fieldOfView, 4);

            // Pinching in by 40 px widens the fov by 40 / 20 * 15 = 30 degrees.
            Pinch(0, 100);
            Pinch(0, 60);
            Assert.Equal(50, cam.fieldOfView, 4);
            // Spreading from 60 to 300 px is 240 px out, 180 degrees narrower, so fov clamps at
            // 20; the empty call then lifts all touches.
            Pinch(0, 300);
            Assert.Equal(20, cam.fieldOfView, 4);
            Pinch();
            Assert.Equal(new[] { false, true }, heard);
        }

        [Fact]
        public void CameraManagerShakesAndPlaysOneAnimationAtATime()
        {
            Host.Reset();
            Camera cam;
            var manager = SceneCameraSetup(new List<bool>(), out cam);
            var start = new Vector3(1.5f, 10, -2);
            cam.transform.position = start;

            int done = 0;
            // done counts the completion callback: after 45 frames the camera is exactly back at
            // start and the callback has run once.
            manager.Shake(0.5f, new Vector3(1, 1, 0), 10, () => done++);
            Host.Frames(5);
            Assert.NotEqual(start, cam.transform.position);
            Host.Frames(40);
            Assert.Equal(start, cam.transform.position);
            Assert.Equal(1, done);

            Assert.True(manager.PlayAnimation("closeup", 0.5f));
            Assert.False(manager.PlayAnimation("closeup", 0.5f));
            Host.Frames(30);
            Assert.True(manager.PlayAnimation("closeup", 0.5f));
        }

        [Fact]
        public void SoundManagerPlaysAndStopsMusicAndRetriesAMissingBank()
        {
            Host.Reset();
            // UnInit first so Init loads afresh; the bank is renamed away during Init and restored
            // in finally, so later tests find it even when an assert fails.
            NewSoundManager.UnInit();
            string bank = Path.Combine(Application.streamingAssetsPath, "audio", "events.bnk");
            File.Move(bank, bank + ".off");
            try
            {
                NewSoundManager.Init();
                Assert.False(NewSoundManager.Play("BGM"));
            }
            finally
            {
                File.Move(bank + ".off", bank);
            }

            Assert.False(NewSoundManager.Play("NoSuchMusic"));
            // After the file returns, BGM plays without another Init, so the missing bank was
            // retried.
            Assert.True(NewSoundManager.Play("BGM"));
            Host.Frames(10);
            Assert.Equal(new[] { "PLAY_BGM" }, AkSoundEngine.PlayingEvents);
            NewSoundManager.Stop("BGM");
            // Stop posts STOP_BGM at once; the next frame's end callbacks empty the list.
            Assert.Equal(new[] { "PLAY_BGM", "STOP_BGM" }, AkSoundEngine.PlayingEvents);
            Host.Frame();
            Assert.Empty(AkSoundEngine.PlayingEvents);
            // The end callbacks cleared the playing list, so a second stop posts nothing.
            NewSoundManager.Stop("BGM");
            Assert.Empty(AkSoundEngine.PlayingEvents);
        }

        [Fact]
        public void ObjectPoolEvictsTheOldestEntryItMayRemove()
        {
            Host.Reset();
            var removed = new List<string>();
            // Capacity 2 with playing protected: adding c makes three, so the oldest removable
            // entry, b, goes and HandleRemove sees b2.
            var pool = new ObjectPool<string, int>(2);
            pool.CanRemove = (key, value) => key != "playing";
            pool.HandleRemove = (key, value) => removed.Add(key + value);
            pool.AddObject("playing", 1);
            pool.AddObject("b", 2);
            pool.AddObject("c", 3);
            Assert.Equal(new[] { "b2" }, removed);
            Assert.True(pool.GetObject("playing", out _) && pool.GetObject("c", out _));
            Assert.False(pool.GetObject("b", out _));
        }

        [Fact]
        public void DragReleaseItemPicksItsCallbackByTheDragOffset()
        {
            Host.Reset();
            var cam = new GameObject("ui_camera").AddComponent<UIDraggableCamera>();
            int first = 0, second = 0;
            // After a 30 px drag first has run once with the press still held; a further 30 px, 60
            // in all against the 50 given to Init, then release runs second once and first not
            // again.
            new GameObject("list").AddComponent<DragReleaseItem>().Init(cam, () => first++, () => second++, 50);
            Host.Frames(5);
            cam.Press(true);
            cam.Drag(new Vector2(0, 30));
            Host.Frames(5);
            Assert.Equal(1, first);
            cam.Drag(new Vector2(0, 30));
            Host.Frames(5);
            cam.Press(false);
            Host.Frames(5);
            Assert.Equal(new[] { 1, 1 }, new[] { first, second });
        }

        [Fact]
        public void DynamicListUpdatesItsListOncePerFrameAfterUpdate()
        {
            Host.Reset();
            var log = new List<string>();
            new GameObject("list").AddComponent<DynamicList>().m_cur_dynamic = new Recorder { m_log = log };
            new GameObject("other").AddComponent<Updater>().m_log = log;
            Host.Frames(2);
            Assert.Equal(new[] { "update", "list", "update", "list" }, log);
        }

        [Fact]
        public void MonoEventManagerRunsEachRegistrationOnceAFrameUntilUnregistered()
        {
            Host.Reset();
            var events = new GameObject("Game").AddComponent<MonoEventManager>();
            var log = new List<string>();
            Action update = () => log.Add("update"), late = () => log.Add("late"), fixed_update = () => log.Add("fixed");
            events.RegisterUpdate(update);
            // Registering the same action twice still logs it once per frame, and after the three
            // unregisters the second frame logs nothing; within a frame fixed comes before update
            // and late.
            events.RegisterUpdate(update);
            events.RegisterLateUpdate(late);
            events.RegisterFixedUpdate(fixed_update);
            Host.Frame();
            events.UnregisterUpdate(update);
            events.UnregisterLateUpdate(late);
            events.UnregisterFixedUpdate(fixed_update);
            Host.Frame();
            Assert.Equal(new[] { "fixed", "update", "late" }, log);
        }

        [Fact]
        public void EnterSceneLoadsTheSceneByIndexKeepingOnlyKeptObjects()
        {
            Host.Reset();
            var scenes = new GameObject("Game").AddComponent<RtsBattle.SceneManager>();
            UnityEngine.Object.DontDestroyOnLoad(scenes.gameObject);
            var loose = new GameObject("loose");
            scenes.EnterScene(3);
            Assert.Equal(3, scenes.CurrentMapId);
            // Only the object marked DontDestroyOnLoad survives; Unity's overloaded == makes the
            // destroyed loose compare equal to null.
            Assert.True(loose == null && scenes != null);
        }

        [Fact]
        public void BaseBasicEqualityIgnoresCoordAndUnlockBlock()
        {
            var a = new BaseBasic { m_id = 1, m_coord_id = 2, m_name = "keep", m_unlock_block = 3 };
            var b = a;
            b.m_coord = new Coord(4, 5);
            b.m_unlock_block = 9;
            // b differs from a only in m_coord and m_unlock_block and must still equal it; c
            // differs only in m_name and must not.
            var c = a;
            c.m_name = "other";
            Assert.True(a == b && !(a != b));
            Assert.True(a != c && !(a == c));
        }
    }
}
