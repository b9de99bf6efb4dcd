/*
 * Tests bind a SkillButton built by MakeButton to a hero id, or to 0 for the global skill, on the
 * battle scene and drive it with OnPress messages and Host frames. The asserts follow a cast from
 * disabling by a status tag, through aiming while the game is paused, to release, where anger is
 * spent and damage lands. A last test checks the ground shapes directly.
 */
using RtsBattle;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class SkillTests
    {
        private static SkillButton MakeButton(out UISprite mask)
        {
            var button = new GameObject("skill_button");
            button.AddComponent<UIButton>();
            var mask_go = new GameObject("mask");
            mask_go.transform.parent = button.transform;
            mask = mask_go.AddComponent<UISprite>();
            return button.AddComponent<SkillButton>();
        }

        [Fact]
        public void HeroSkillButtonPreviewsAimsAndCasts()
        {
            var camera = BattleScene.Build();
            UISprite mask;
            var button = MakeButton(out mask);
            Assert.True(button.InitWithUnit(1001));
            // The refused id does not undo the earlier binding: the rest of the test still casts
            // from this button.
            Assert.False(button.InitWithUnit(2001));
            var hero = Game.UnitManager.GetAttackerHeros()[0];
            var troop = Game.TroopManager.GetTroopFromUnit(hero);
            var enemy = Game.UnitManager.GetDefenderHeros()[0];
            // The troop's anger is filled through an agent message; the release below spends it to
            // 0.
            troop.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Anger, 100));

            hero.AddStatusTag(UnitStatusTag.Frozen);
            Host.Frame();
            // Frozen disables the button and fills the mask within one frame; removing the tag
            // reverses both.
            Assert.False(button.GetComponent<UIButton>().isEnabled);
            Assert.Equal(1, mask.fillAmount);
            hero.RemoveStatusTag(UnitStatusTag.Frozen);
            Host.Frame();
            Assert.True(button.GetComponent<UIButton>().isEnabled);
            Assert.Equal(0, mask.fillAmount);

            Host.SetMousePosition(BattleScene.ScreenPoint(camera, enemy.Trans.position));
            button.gameObject.SendMessage("OnPress", true);
            Assert.Equal(0, Time.timeScale);
            Host.Frames(5);
            Assert.Equal("skill1_ready", hero.Animator.CurrentState);
            Assert.False(hero.LineRenderer.enabled);
            Host.Frames(10);
            Assert.True(hero.LineRenderer.enabled);
            Assert.Equal(37, button.GetComponent<LineRenderer>().positionCount);
            // The zone is drawn around the aim point, clamped to the release range of 10.
            var zone_center = (hero.LineRenderer.GetPosition(0) + hero.LineRenderer.GetPosition(18)) / 2;
            Assert.Equal(10, Vector3.Distance(hero.Trans.position, zone_center), 2);
            Assert.True(Vector3.Distance(enemy.Trans.position, zone_center) < 3);
            // The ready stage runs on real time while the game is paused.
            Host.Frames(20);
            Assert.False(hero.Animator.enabled);

            button.gameObject.SendMessage("OnPress", false);
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(0, troop.Anger);
            Assert.False(hero.LineRenderer.enabled);
            // A press on the skill being cast only switches to it: its release casts nothing.
            troop.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Anger, 100));
            button.gameObject.SendMessage("OnPress", true);
            button.gameObject.SendMessage("OnPress", false);
            Assert.Equal(100, troop.Anger);
            Host.Frames(50);
            Assert.Equal(new Vector3(0, 20, -20), camera.transform.position);
            Assert.Equal(450, enemy.Health);
            Assert.Equal(500, hero.Health);
            Assert.False(button.GetComponent<UIButton>().isEnabled);
            Assert.Equal(1, mask.fillAmount);
            Assert.True(button.GetSkillCDNormalized() > 0.8f);
        }

        [Fact]
        public void QuickTapTargetsTheNearestEnemy()
        {
            BattleScene.Build();
            UISprite mask;
            var button = MakeButton(out mask);
            button.InitWithUnit(1001);
            var hero = Game.UnitManager.GetAttackerHeros()[0];
            Host.Frame();
            button.gameObject.SendMessage("OnPress", true);
            // Released after 2 frames, with no aim point set by the test.
            Host.Frames(2);
            button.gameObject.SendMessage("OnPress", false);
            Host.Frames(100);
            // hit holds every damaged defender that is not a troop; at least one of them must
            // stand 10 units from the hero, the release range.
            var hit = Game.UnitManager.GetUnitByFilter(u => u.CampType == CampType.Defender && u.ObjType != EnumObjType.Troop && u.Health < u.MaxHealth);
            Assert.Contains(hit, u => Mathf.Abs(Vector3.Distance(hero.Trans.position, u.Trans.position) - 10) < 0.01f);
        }

        [Fact]
        public void GlobalSkillHitsAlongItsRectangleAndClearsAnger()
        {
            var camera = BattleScene.Build();
            UISprite mask;
            var button = MakeButton(out mask);
            Assert.True(button.InitWithUnit(0));
            Assert.Equal(0, button.TroopUnitId);
            var troop = Game.TroopManager.GetTroopFromUnit(Game.UnitManager.GetAttackerHeros()[0]);
            // 80 anger rather than 100 still lets the cast go ahead, and the release spends all of
            // it.
            troop.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Anger, 80));
            var enemy = Game.UnitManager.GetDefenderHeros()[0];
            Host.Frame();
            Host.SetMousePosition(BattleScene.ScreenPoint(camera, enemy.Trans.position));
            button.gameObject.SendMessage("OnPress", true);
            Host.Frames(40);
            button.gameObject.SendMessage("OnPress", false);
            Assert.Equal(0, troop.Anger);
            Host.Frames(40);
            Assert.Equal(470, enemy.Health);
            Assert.Equal(900, troop.Health);
        }

        [Fact]
        public void ShapesContainTheirGroundArea()
        {
            // Containment ignores height: (2, 5, 2) is 2.83 from the centre on the ground, inside
            // 3, while (2.2, 0, 2.2) is 3.11, outside.
            var circle = new CircleShape(Vector3.zero, 3);
            Assert.True(circle.Contains(new Vector3(2, 5, 2)));
            Assert.False(circle.Contains(new Vector3(2.2f, 0, 2.2f)));

            // With radius 6 and 90 degrees about +z, (1, 0, 4) is 14 degrees off the axis and
            // inside, (4, 0, 1) is 76 degrees off, past the 45 degree half angle, and (0, 0, 6.5)
            // lies beyond the radius.
            var fan = new FanShape(Vector3.zero, Vector3.forward, 6, 90);
            Assert.True(fan.Contains(new Vector3(1, 0, 4)));
            Assert.False(fan.Contains(new Vector3(4, 0, 1)));
            Assert.False(fan.Contains(new Vector3(0, 0, 6.5f)));
            Assert.Equal(new Vector3(0, 0, 3), fan.GetCenter());

            // The asserts fit width 2 across and length 10 along +x from the origin: z 0.9 is
            // inside, x -0.5 is behind the start, and z 1.5 is past the half width of 1.
            var rect = new RectangleShape(Vector3.zero, Vector3.right, 2, 10);
            Assert.True(rect.Contains(new Vector3(9, 0, 0.9f)));
            Assert.False(rect.Contains(new Vector3(-0.5f, 0, 0)));
            Assert.False(rect.Contains(new Vector3(5, 0, 1.5f)));

            // Reset after the shape checks leaves only the two boxes, and only the one at z 5,
            // inside the fan, is found.
            Host.Reset();
            var box = new GameObject("box").AddComponent<BoxCollider>();
            box.transform.position = new Vector3(0, 0, 5);
            new GameObject("far").AddComponent<BoxCollider>().transform.position = new Vector3(0, 0, -5);
            Assert.Same(box, Assert.Single(fan.IntersectColliders()));
        }
    }
}
