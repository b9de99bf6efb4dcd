/*
 * Tests drive a Character on a freshly built map scene through Host, one frame at a time. Build
 * must run first in each test, since it rebuilds the scene and repoints the four fields at its
 * character, grid, road line and camera. The asserts then read the line's point count, the
 * character's position and the bools passed to the callbacks.
 */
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

        void Build()
        {
            m_char = MapScene.Build();
            m_grid = (GridGraph)AstarPath.active.graphs[0];
            m_line = GameObject.Find("road_root").GetComponent<LineRenderer>();
            m_cam = GameObject.Find("camera").transform;
        }

        [Fact]
        public void WalksReachablePointAfterCameraGlide()
        {
            Build();
            m_cam.position += new Vector3(10, 0, 0); // glide back: 10 units at 50/s = 0.2 s
            var heard = new List<bool>();
            var target = new Vector3(10.5f, 0, 10.5f);
            // heard collects every bool the character reports; the asserts below expect nothing
            // during the glide, true first, and false last once it stands at the target.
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
            // Blocks the eight nodes around node (30, 30), leaving that node walkable but enclosed
            // so no path can reach it.
            for (int x = 29; x <= 31; x++)
                for (int z = 29; z <= 31; z++)
                    if (x != 30 || z != 30) m_grid.SetWalkable(x, z, false);
            var walled = new Vector3(10.5f, 0, 10.5f);
            m_char.UpdateTargetPositon(null, walled);
            Host.Frame(); // the path comes back a frame later
            // While the target cannot be reached the line holds exactly two points; it stays so
            // through 141 frames and is cleared within the next 20.
            Assert.Equal(2, m_line.positionCount);
            Host.Frames(140);
            Assert.Equal(2, m_line.positionCount);
            Host.Frames(20);
            Assert.Equal(0, m_line.positionCount);

            var answers = new List<bool>();
            // Both checks are issued in the same frame and the answers arrive after one frame, in
            // call order: the open point is valid, the enclosed one is not.
            m_char.ChcekPositionValid(answers.Add, new Vector3(-5.5f, 0, 3.5f));
            m_char.ChcekPositionValid(answers.Add, walled);
            Host.Frame();
            Assert.Equal(new[] { true, false }, answers.ToArray());
        }

        [Fact]
        public void ClickRecordsGroundHitAsTarget()
        {
            Build();
            Host.SetMousePosition(new Vector3(Screen.width / 2f, Screen.height / 2f, 0));
            Host.SetMouseButton(0, true);
            Host.Frame();
            Assert.True(Vector3.Distance(m_char.targetPosition, new Vector3(0.5f, 0, 0.5f)) < 0.01f);
        }
    }
}
