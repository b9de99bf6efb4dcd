/*
 * Tests run units through MovingState with several movers on the battle scene's A* grid, using
 * Drive as the shared frame loop and its position trace to check routes, and require each unit to
 * end Idle at the expected point. One test marches a troop and measures each member's distance
 * from its slot every frame. The rest call MoverHelper, Curve and the grid size provider and
 * constraint directly on small grids from AstarPath.CreateGrid, indexing node (x, z) as z * width
 * + x.
 */
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using RtsBattle;
using RtsBattle.FSM;
using UnityEngine;
using Xunit;

namespace Tests;

public class MovementTests
{
    static GridGraph Grid() => (GridGraph)AstarPath.active.graphs[0];

    static BaseUnit Unit() => new UnitFactory(BattleManager.m_blackboard).CreateUnit(EnumUnitTag.Infantry, false, true);

    static void Near(Vector3 a, Vector3 b, float tol = 1e-3f) { Assert.True(Vector3.Distance(a, b) < tol, a + " != " + b); }

    /// <summary>
    /// ChangeState runs once as the loop's initializer; each pass runs a frame and then records the
    /// position, so the trace ends with the frame where the state left Moving. If the state does
    /// not read Moving right after ChangeState, no frame runs and the trace is empty.
    /// </summary>
    static List<Vector3> Drive(BaseUnit unit, BaseState state, int frames)
    {
        var trace = new List<Vector3>();
        for (unit.ChangeState(state); trace.Count < frames && unit.GetCurrentStateName() == "Moving"; trace.Add(unit.transform.position))
            Host.Frame();
        return trace;
    }

    [Fact]
    public void StraightMoversReachTheDestinationOrItsNearestWalkableNode()
    {
        BattleScene.Build();
        Grid().SetWalkable(25, 25, false); // centre (5.5, 0, 5.5)
        var cases = new (BaseMover mover, Vector3 dest, Vector3 want)[]
        {
            (new SimpleMover(), new Vector3(4, 0, -3), new Vector3(4, 0, -3)),
            // a destination 1 up is reached on x and z, then snapped onto
            (new SimpleMover(), new Vector3(0, 1, 0), new Vector3(0, 1, 0)),
            // blocked destination: clamped into the nearest walkable cell, node (25, 26)
            (new SimpleMover2(), new Vector3(5.5f, 0, 5.8f), new Vector3(5.5f, 0, 6)),
            // off the grid (x up to 20): clamped into the edge cell
            (new SimpleNavMover2(), new Vector3(30, 0, 2.5f), new Vector3(20, 0, 2.5f)),
        };
        foreach (var c in cases)
        {
            var unit = Unit();
            Drive(unit, new MovingState(unit, c.mover, c.dest), 1000);
            Assert.Equal("Idle", unit.GetCurrentStateName());
            Near(c.want, unit.transform.position);
        }
    }

    [Fact]
    public void NavMeshMoverLetsTheAgentWalkThereThenEnds()
    {
        BattleScene.Build();
        var unit = Unit();
        var dest = new Vector3(-6, 0, 4);
        Drive(unit, new MovingState(unit, new NavMeshMover(), dest), 400);
        Near(dest, unit.transform.position, 0.2f);
        Assert.Equal("Idle", unit.GetCurrentStateName());
        Assert.False(unit.NavAgent.enabled);
    }

    [Fact]
    public void AStarNavMoverGoesRoundABlockedRowThroughItsGap()
    {
        BattleScene.Build();
        for (int x = 0; x < 40; x++)
            if (x != 30) Grid().SetWalkable(x, 25, false); // row at z 5.5, gap at x 10.5
        var unit = Unit();
        var dest = new Vector3(0, 0, 12);
        var trace = Drive(unit, new MovingState(unit, new AStarNavMover(), dest), 1500);
        Assert.Equal("Idle", unit.GetCurrentStateName());
        Near(dest, unit.transform.position, 0.25f);
        var gap = new Vector3(10.5f, 0, 5.5f);
        // The closest traced point lies within 0.2 of the gap centre, so the route passed through
        // the only open node in the row.
        Assert.True(trace.Min(p => Vector3.Distance(p, gap)) < 0.2f);
    }

    [Fact]
    public void CurveMoverArcsUpAndLandsOnTheGround()
    {
        BattleScene.Build();
        var unit = Unit();
        var from = new Vector3(1, 0.5f, 2);
        unit.transform.position = from;
        var mover = new CurveMover();
        // The asserts fit a speed of 2, a landing point 4 units along the given direction from the
        // start, and a control point 3 up; the unit lands at (1, GROUND_Y, -2), not at the zero
        // destination handed to MovingState.
        mover.Set(2, 4, 3, new Vector3(0, 0, -1));
        var trace = Drive(unit, new MovingState(unit, mover, Vector3.zero), 1000);
        Assert.Equal("Idle", unit.GetCurrentStateName());
        // about 5 units of curve at 2 units a second
        Assert.InRange(trace.Count, 100, 130);
        Near(new Vector3(1, Const.GROUND_Y, -2), unit.transform.position);
        // half way along it is about 1.6 up (control point 3 up)
        var top = trace.OrderBy(p => p.y).Last();
        Assert.True(top.y > 1.4f && top.z < 0.5f && top.z > -0.5f, "top " + top);
    }

    [Fact]
    public void TroopMembersKeepTheirSlotsWhileTheTroopMarchesAndStandWhenItStops()
    {
        BattleScene.Build();
        var troop = Game.TroopManager.GetTroops()[0];
        var nav_member = troop.TroopMembers[1].unit;
        nav_member.ChangeState(new FollowState(nav_member, new FollowNavMover(), troop.transform));
        var dest = troop.transform.position + new Vector3(6, 0, 0);
        troop.ChangeState(new MovingState(troop, new AStarNavMover(), dest));
        float worst = 0;
        int frames = 0;
        for (; frames < 1000 && troop.GetCurrentStateName() == "Moving"; frames++)
        {
            Host.Frame();
            // From frame 20 on, worst keeps the largest distance of any member from its slot; a
            // member without a slot scores 99, which alone fails the check below.
            foreach (var m in troop.TroopMembers)
                if (frames >= 20) // after the turn onto its course
                    worst = Mathf.Max(worst, troop.GetMemberPosition(m.unit, out var slot) ? Vector3.Distance(slot, m.unit.transform.position) : 99);
        }
        Assert.Equal("Idle", troop.GetCurrentStateName());
        Near(dest, troop.transform.position, 0.2f);
        Assert.InRange(frames, 95, 105); // 6 units at the hero's speed of 3, 20 ms a frame
        Assert.True(worst < 2.05f, "worst " + worst); // the follow range of 2; just past it a member steers back slowly
        Assert.True(troop.transform.forward.x > 0.9f, "facing " + troop.transform.forward);
        Assert.True(nav_member.NavAgent.enabled);
        var stopped = troop.TroopMembers.Select(m => m.unit.transform.position).ToList();
        Host.Frames(20);
        Assert.Equal(stopped, troop.TroopMembers.Select(m => m.unit.transform.position));
    }

    [Fact]
    public void MoverHelperTwostepPaths()
    {
        Host.Reset();
        AstarPath.CreateGrid(new Vector3(0, 0, 10), 20, 20, 1);
        // The list starts with a stale point; the three-point result below shows the call replaces
        // the contents.
        var path = new List<Vector3> { Vector3.one };
        MoverHelper.CalculateTwostepPath(Vector3.zero, new Vector3(2, 0, 5), ref path);
        // The move is 5 along z and 2 along x, so the longer axis goes first by 5 - 2 = 3 to (0,
        // 0, 3), then a diagonal covers 2 on both axes.
        Assert.Equal(new[] { Vector3.zero, new Vector3(0, 0, 3), new Vector3(2, 0, 5) }, path);
        // longer along x, towards -x: the middle point takes the average height
        MoverHelper.CalculateTwostepPath(new Vector3(0, 1, 0), new Vector3(-5, 3, 2), ref path);
        // x runs 5 and z 2, so the first leg is 3 along -x to x -3, with y (1 + 3) / 2 = 2, then a
        // diagonal covers 2 on each axis.
        Assert.Equal(new[] { new Vector3(0, 1, 0), new Vector3(-3, 2, 0), new Vector3(-5, 3, 2) }, path);
        // The straight leg would be only 2.8 - 2 = 0.8 long, and the result has no middle point,
        // leaving two points.
        MoverHelper.CalculateTwostepPath(Vector3.zero, new Vector3(2, 0, 2.8f), ref path);
        Assert.Equal(new[] { Vector3.zero, new Vector3(2, 0, 2.8f) }, path);
        // the midpoint path appends: middle point on the grid centre's z
        MoverHelper.CalculateMapMidpointTwostepPath(new Vector3(3, 1, -4), new Vector3(5, 0, 20), ref path);
        Assert.Equal(new[] { new Vector3(3, 1, -4), new Vector3(3, 1, 10), new Vector3(5, 0, 20) }, path.Skip(2));
    }

    [Fact]
    public void StripPathKeepsEndsAndTurnsAndCurveSpansItsControlPoints()
    {
        var p = new[] { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(2, 0, 0), new Vector3(2, 0, 1), new Vector3(2, 0, 2), new Vector3(3, 0, 3) };
        // p0 to p2 run straight along x and p2 to p4 along z, so p1 and p3 go as interior points
        // while both ends and the turns at p2 and p4 stay; a single point comes back as is.
        Assert.Equal(new[] { p[0], p[2], p[4], p[5] }, MoverHelper.StripPath(p.ToList()));
        Assert.Equal(new[] { p[3] }, MoverHelper.StripPath(new List<Vector3> { p[3] }));

        var ctrl = new[] { new Vector3(0, 0, 0), new Vector3(2, 4, 0), new Vector3(4, 0, 2) };
        var pts = new Curve(ctrl, 4).GeneratedPoints;
        // Five samples, the first and last on the end control points; pts[2] works out as x (0 + 4
        // + 4) / 4 = 2, y (0 + 8 + 0) / 4 = 2, z (0 + 0 + 2) / 4 = 0.5.
        Assert.Equal(5, pts.Length);
        Near(ctrl[0], pts[0]);
        Near(new Vector3(2, 2, 0.5f), pts[2]); // t 0.5: (a + 2b + c) / 4
        Near(ctrl[2], pts[4]);
    }

    [Fact]
    public void GridSizeableProviderRefusesAFootprintTouchingABlockedNode()
    {
        Host.Reset();
        AstarPath.CreateGrid(Vector3.zero, 10, 10, 1);
        var grid = Grid();
        grid.SetWalkable(5, 5, false); // footprint of width 3 around (6, 4) touches it
        var provider = new GridSizeableProvider();
        provider.SetSize(2.5f); // ceil(2.5) = 3 nodes
        Assert.Equal(3, provider.m_width);
        var path = ABPath.Construct(Vector3.zero, Vector3.zero, null);
        // nodes[4 * 10 + 6] is node (6, 4), whose 3-wide footprint spans x 5-7 and z 3-5 and so
        // includes (5, 5); node (7, 5) spans x 6-8 and misses it.
        Assert.False(provider.CanTraverse(path, grid.nodes[4 * 10 + 6]));
        Assert.True(provider.CanTraverse(path, grid.nodes[5 * 10 + 7]));
        Assert.True(provider.CanTraverse(path, grid.nodes[0])); // corner: off-grid cells skipped
    }

    [Fact]
    public void GridSizeableConstraintWalkabilityAreaAndTagRules()
    {
        Host.Reset();
        AstarPath.CreateGrid(Vector3.zero, 10, 10, 1);
        var grid = Grid();
        for (int x = 0; x < 10; x++) grid.SetWalkable(x, 5, false); // splits rows 0-4 from 6-9
        GraphNode low = grid.nodes[2 * 10 + 2], high = grid.nodes[8 * 10 + 2];
        var c = new GridSizeableConstraint(3);
        // With width 3, node (2, 4) reaches row 5, while (2, 2) and (2, 8) reach only rows 1-3 and
        // 7-9.
        Assert.False(c.Suitable(grid.nodes[4 * 10 + 2])); // next to the blocked row
        Assert.True(c.Suitable(low) && c.Suitable(high));

        c.area = (int)low.Area;
        Assert.True(c.Suitable(low));
        Assert.False(c.Suitable(high));

        c.area = -1;
        high.Tag = 3;
        // The mask has every bit but 3 set, so the node tagged 3 fails and low passes.
        c.tags = ~(1 << 3);
        Assert.False(c.Suitable(high));
        Assert.True(c.Suitable(low));
    }
}
