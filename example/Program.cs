/*
 * Runs the whole example from outside the game. It builds each scene, steps frames through Host,
 * fakes mouse input and UI messages, and prints what the game's own code did in response. The
 * battle scene comes first, and its hero, enemy and camera are reused by the skill press, the map
 * drag and the troop march. The music and Lua parts need only the built battle, and the map
 * character part builds its own scene last. Printed millisecond counts take each Host frame as 20
 * ms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using Pathfinding;
using RtsBattle;
using RtsBattle.FSM;
using UnityEngine;

/// <summary>
/// The start: does the host's part (the scene as Unity's scene would hold it, the frames and the
/// input device) and prints what the game did.
/// </summary>
public static class Program
{
    public static void Main()
    {
        // The heroes read below are spawned by BattleManager.Start, so they exist only once the
        // frame inside Build has run.
        var camera = BattleScene.Build();

        // Index 0 takes the first hero of each side; an empty list would throw here.
        var hero = Game.UnitManager.GetAttackerHeros()[0];
        var enemy = Game.UnitManager.GetDefenderHeros()[0];
        System.Console.WriteLine("battle started: " + Game.UnitManager.GetUnits().Count + " units in " + Game.TroopManager.GetTroops().Count + " troops; hero " + hero.Id + " at " + hero.Trans.position + ", enemy hero " + enemy.Id + " at " + enemy.Trans.position);

        var button = new GameObject("skill_button");
        button.AddComponent<UIButton>();
        var skill_button = button.AddComponent<SkillButton>();
        // The frame after InitWithUnit runs before any press is sent to the button.
        skill_button.InitWithUnit(hero.Id);
        Host.Frame();

        // The pointer is placed over the enemy hero's screen position before the press, and it
        // stays there through the hold and the release.
        Host.SetMousePosition(BattleScene.ScreenPoint(camera, enemy.Trans.position));
        // SendMessage calls OnPress on the button object's components, with true for press and
        // false for release.
        button.SendMessage("OnPress", true);
        System.Console.WriteLine("press: time scale " + Time.timeScale);
        // Thirty frames of holding; only the first and last are printed, at 20 and 600 ms.
        for (int i = 0; i < 30; i++)
        {
            Host.Frame();
            if (i == 0 || i == 29) System.Console.WriteLine("  holding " + (i + 1) * 20 + " ms: hero plays " + hero.Animator.CurrentState + ", zone preview shown " + hero.LineRenderer.enabled);
        }
        button.SendMessage("OnPress", false);
        System.Console.WriteLine("release: time scale " + Time.timeScale);
        // Fifty frames (1000 ms) let the cast run its stages before health and cooldown are read.
        for (int i = 0; i < 50; i++)
        {
            Host.Frame();
        }
        System.Console.WriteLine("after the cast: hero plays " + hero.Animator.CurrentState + ", enemy hero health " + enemy.Health + " of " + enemy.MaxHealth + ", skill cooldown " + hero.CDController.GetSkillCd(hero.SkillList[0].Id).ToString("F1") + " s");

        System.Console.WriteLine("camera after the cast at " + camera.transform.position);
        // The drag presses at (640, 360), then makes ten moves of 20 pixels left and down each,
        // ending at (460, 180), and releases on the next frame.
        Host.SetMousePosition(new Vector3(640, 360, 0));
        Host.SetMouseButton(0, true);
        Host.Frame();
        for (int i = 0; i < 10; i++)
        {
            Host.SetMousePosition(new Vector3(640 - 20 * i, 360 - 20 * i, 0));
            Host.Frame();
        }
        Host.SetMouseButton(0, false);
        Host.Frame();
        System.Console.WriteLine("after dragging the map: camera at " + camera.transform.position);

        // Troop march: the player's troop moves with the game's own state across a blocked row
        // (z -2.5) that has one gap, at x 3.5.
        var grid = (GridGraph)AstarPath.active.graphs[0];
        // On a 40-node grid centred on the origin, node 17's centre lies at z = -20 + 17.5 = -2.5
        // and node 23's at x = 3.5, so this leaves a one-node gap.
        for (int x = 0; x < 40; x++)
            if (x != 23) grid.SetWalkable(x, 17, false);
        var troop = Game.TroopManager.GetTroopFromUnit(hero);
        troop.ChangeState(new MovingState(troop, new AStarNavMover(), Vector3.zero));
        int frames = 0;
        // The loop ends when the troop leaves the "Moving" state or after 1000 frames (20 s),
        // whichever comes first; frames keeps the count.
        for (; frames < 1000 && troop.GetCurrentStateName() == "Moving"; frames++) Host.Frame();
        // For each member, this gives the distance from its slot to its actual position to two
        // decimals, or "-" when GetMemberPosition reports no slot.
        var gaps = troop.TroopMembers.Select(m => troop.GetMemberPosition(m.unit, out var slot) ? Vector3.Distance(slot, m.unit.Trans.position).ToString("F2") : "-");
        System.Console.WriteLine("troop march to (0, 0, 0) through the gap: " + troop.GetCurrentStateName() + " after " + frames * 20 + " ms at " + troop.transform.position + ", members from their slots " + string.Join(", ", gaps));

        // Music, as the game's music calls do.
        bool played = NewSoundManager.Play("BGM");
        Host.Frames(10);
        System.Console.WriteLine("music: Play(\"BGM\") " + played + ", playing " + string.Join(", ", AkSoundEngine.PlayingEvents));
        // The playing events are printed at once after Stop and again a frame later, which shows
        // when the stop takes effect.
        NewSoundManager.Stop("BGM");
        System.Console.WriteLine("  after Stop(\"BGM\"): playing " + string.Join(", ", AkSoundEngine.PlayingEvents));
        Host.Frame();
        System.Console.WriteLine("  a frame later: still plays " + AkSoundEngine.PlayingEvents.Contains("PLAY_BGM"));

        // Lua camera effects: ToLua's start binds the wrappers; the host hands Lua the component
        // and the effect types.
        var effects = camera.gameObject.AddComponent<CameraEffectManager>();
        using (var lua = new LuaState())
        {
            // Bind registers the wrapper before the component is handed to Lua, so the script can
            // reach its fields.
            LuaBinder.Bind(lua);
            lua["camera_effect"] = effects;
            // Each EffectType name becomes a Lua global holding that value, which is what lets the
            // script call Set(Blur).
            foreach (CameraEffectManager.EffectType type in Enum.GetValues(typeof(CameraEffectManager.EffectType)))
                lua[type.ToString()] = type;
            // pcall catches the error raised by assigning a string to the float blurRadius, and
            // leaves its message in the global err.
            lua.DoString(@"
                camera_effect.iterations = 3
                camera_effect.downSample = 2
                camera_effect.blurSpread = 0.6
                camera_effect:Set(Blur)
                ok, err = pcall(function() camera_effect.blurRadius = 'wide' end)");
            // This is read inside the using block because lua["err"] needs the LuaState still
            // open.
            System.Console.WriteLine("lua camera effects: " + effects.effectType + " (enabled " + effects.enabled + "), iterations " + effects.iterations + ", downSample " + effects.downSample + ", blurSpread " + effects.blurSpread + "; caught: " + lua["err"]);
        }

        // Map character: a click on the ground, then the map UI walks the character there.
        var character = MapScene.Build();
        // The map scene's camera is found by its object name.
        var map_camera = GameObject.Find("camera").GetComponent<Camera>();
        // The click lands on the ground point (-4.5, 0, 6.5), and the button is held for a single
        // frame.
        Host.SetMousePosition(BattleScene.ScreenPoint(map_camera, new Vector3(-4.5f, 0, 6.5f)));
        Host.SetMouseButton(0, true);
        Host.Frame();
        Host.SetMouseButton(0, false);
        var heard = new List<bool>();
        // heard.Add is the callback, so every bool reported is collected in call order.
        character.UpdateTargetPositon(heard.Add, Vector3.zero);
        // 150 frames (3 s) give the character time to walk the path.
        Host.Frames(150);
        System.Console.WriteLine("map character: clicked " + character.targetPosition + ", path " + string.Join(" ", character.path.vectorPath) + ", arrived at " + character.transform.position + ", heard " + heard.First() + " then " + heard.Last() + " (" + heard.Count + " calls)");
    }
}
