using System.Collections.Generic;
using Pathfinding;
using UnityEngine;
using Xunit;

namespace Tests
{
    // Host is global: tests that drive it share this collection so they don't run in parallel.
    [Collection("Host")]
    public class CharacterTests
    {
        Character m_char;
        LineRenderer m_line;
        Transform m_cam;
        GridGraph m_grid;

        // 40 x 40 grid of 1-unit nodes around the origin; the character stands on node (20, 20).
        void Build()
        {
            Host.Reset();
            m_grid = (GridGraph)AstarPath.CreateGrid(Vector3.zero, 40, 40, 1f).graphs[0];
            var root = new GameObject("root").transform;
            var mid = new GameObject("mid").transform;
            mid.parent = root;
            var road = new GameObject("road_root");
            road.transform.parent = root;
            m_line = road.AddComponent<LineRenderer>();
            var go = new GameObject("character");
            go.transform.parent = mid;
            go.transform.position = new Vector3(0.5f, 0, 0.5f);
            go.AddComponent<Seeker>();
            go.AddComponent<CharacterController>();
            go.AddComponent<Animator>();
            m_char = go.AddComponent<Character>();
            m_cam = new GameObject("camera").transform;
            m_cam.position = new Vector3(0.5f, 20, -19.5f);
            m_cam.LookAt(go.transform.position);
            Host.Frame();
            m_char.SetCamera(m_cam.gameObject.AddComponent<Camera>());
        }

        [Fact]
        public void WalksReachablePointAfterCameraGlide()
        {
            Build();
            m_cam.position += new Vector3(10, 0, 0); // glide back: 10 units at 50/s = 0.2 s
            var heard = new List<bool>();
            var target = new Vector3(10.5f, 0, 10.5f);
            m_char.UpdateTargetPositon(heard.Add, target);
            Host.Frames(5);
            Assert.InRange(m_cam.position.x, 0.6f, 10.4f);
            Assert.Empty(heard);
            Host.Frames(10);
            Assert.True(heard.Count > 0 && heard[0]);
            Host.Frames(10);
            Assert.True(m_line.positionCount > 2);
            Assert.True(Vector3.Distance(m_char.transform.position, target) < 12f);
            Host.Frames(100);
            Assert.True(Vector3.Distance(m_char.transform.position, target) < 1f);
            Assert.Equal(0, m_line.positionCount);
            Assert.False(heard[heard.Count - 1]);
        }

        [Fact]
        public void UnreachablePointDrawsLineUntilReset()
        {
            Build();
            for (int x = 29; x <= 31; x++)
                for (int z = 29; z <= 31; z++)
                    if (x != 30 || z != 30) m_grid.SetWalkable(x, z, false);
            var walled = new Vector3(10.5f, 0, 10.5f);
            m_char.UpdateTargetPositon(null, walled);
            Assert.Equal(2, m_line.positionCount);
            Host.Frames(140);
            Assert.Equal(2, m_line.positionCount);
            Host.Frames(20);
            Assert.Equal(0, m_line.positionCount);

            var answers = new List<bool>();
            m_char.ChcekPositionValid(answers.Add, new Vector3(-5.5f, 0, 3.5f));
            m_char.ChcekPositionValid(answers.Add, walled);
            Assert.Equal(new[] { true, false }, answers.ToArray());
        }

        [Fact]
        public void ClickRecordsGroundHitAsTarget()
        {
            Build();
            var ground = new GameObject("ground") { layer = 31 };
            ground.transform.position = new Vector3(0, -0.5f, 0);
            ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
            Host.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            Host.SetMouseButton(0, true);
            Host.Frame();
            Assert.True(Vector3.Distance(m_char.targetPosition, new Vector3(0.5f, 0, 0.5f)) < 0.01f);
        }
    }
}
