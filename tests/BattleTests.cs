/*
 * Each test rebuilds the battle with BattleScene.Build, drives it through Game's managers, agent
 * messages and Host.Frames, and checks the state that results. Unit and troop tests cover lookups,
 * counts and register or remove rules, including duplicates and repeats. Skill tests step through
 * a held cast, its cooldown, and what stops a cast.
 */
using System;
using RtsBattle;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BattleTests
    {
        [Fact]
        public void BattleStartSpawnsTheConfiguredTroops()
        {
            BattleScene.Build();
            // Assert.Single fails unless exactly one hero is returned and then gives it back, so
            // this checks both the count and the id.
            Assert.Equal(1001, Assert.Single(Game.UnitManager.GetAttackerHeros()).Id);
            Assert.Equal(2001, Assert.Single(Game.UnitManager.GetDefenderHeros()).Id);
            var troops = Game.TroopManager.GetTroops();
            Assert.Equal(2, troops.Count);
            foreach (var troop in troops)
            {
                Assert.Equal(5, troop.TroopMembers.Count);
                Assert.Equal(900, troop.Health);
                foreach (var member in troop.TroopMembers)
                {
                    Assert.Equal(troop.CampType, member.unit.CampType);
                    // Every member must map back to its own troop, so the member-to-troop lookup
                    // is filled at build time.
                    Assert.Same(troop, Game.TroopManager.GetTroopFromUnit(member.unit));
                }
            }
            Assert.Equal(60, Game.CameraManager.SceneCameraMaxFov);
        }

        [Fact]
        public void UnitManagerKeepsIdsCampsAndHeroes()
        {
            BattleScene.Build();
            var units = Game.UnitManager;
            var hero = units.GetAttackerHeros()[0];
            int id = hero.GetUnitId();
            Assert.Same(hero, units.GetUnit(id));
            Assert.Equal(6, units.GetAttackerUnits().Count);
            Assert.Equal(8, units.GetUnitByFilter(u => u.ObjType == EnumObjType.Soldier).Count);
            Assert.Equal(2, units.GetUnitByFilter<HeroUnit>(u => u.ObjType == EnumObjType.Hero).Count);

            // The flags make a unit that the test expects to be in neither camp's list, even
            // though AddUnit registers it. The count of 13 means the built scene held 12 units.
            var neutral = new UnitFactory(BattleManager.m_blackboard).CreateUnit(EnumUnitTag.Infantry, false, false);
            units.AddUnit(neutral);
            Assert.True(neutral.GetUnitId() > id);
            Assert.Equal(13, units.GetUnits().Count);
            Assert.DoesNotContain(neutral, units.GetAttackerUnits());
            Assert.DoesNotContain(neutral, units.GetDefenderUnits());

            // Once the hero is removed by reference, its id no longer resolves, and removing by
            // that id returns false instead of throwing.
            Assert.True(units.RemoveUnit(hero));
            Assert.Empty(units.GetAttackerHeros());
            Assert.Null(units.GetUnit(id));
            Assert.False(units.RemoveUnit(id));
        }

        [Fact]
        public void TroopManagerMapsMembersToTheirTroop()
        {
            BattleScene.Build();
            var troops = Game.TroopManager;
            var troop = troops.GetTroops()[0];
            var member = troop.TroopMembers[1].unit;
            // Registering a troop twice returns false. Unregistering returns true once, clears the
            // member mapping, and returns false the second time.
            Assert.False(troops.RegisterTroop(troop));
            Assert.True(troops.UnregisterTroop(troop));
            Assert.Null(troops.GetTroopFromUnit(member));
            Assert.False(troops.UnregisterTroop(troop));

            // With the first troop gone, index 0 is the other troop. A new troop that claims one
            // of its members must be rejected with an exception, and the registry must stay
            // unchanged.
            var other = troops.GetTroops()[0];
            var duplicate = new GameObject("duplicate").AddComponent<TroopUnit>();
            duplicate.AddMember(other.TroopMembers[0].unit);
            Assert.Throws<ArgumentException>(() => troops.RegisterTroop(duplicate));
            Assert.Single(troops.GetTroops());
        }

        [Fact]
        public void CastHoldsAfterReadyUntilContinuedThenCoolsDown()
        {
            BattleScene.Build();
            var hero = Game.UnitManager.GetAttackerHeros()[0];
            int skill_id = hero.SkillList[0].Id;
            var pos = hero.Trans.position + hero.Trans.forward * 5;
            // The true flag holds the cast at its ready state. After 50 frames the skill is still
            // current (index 0) and waits for a continue message.
            hero.OnHandleAgentMsg(new AgentCastSkillMsg(skill_id, null, pos, true));
            Host.Frames(50);
            Assert.Equal("skill1_ready", hero.Animator.CurrentState);
            Assert.Equal(0, hero.CurrentSkillIndex);

            // A second cast while one runs is refused: it would not wait for input.
            hero.OnHandleAgentMsg(new AgentCastSkillMsg(skill_id, null, pos));
            Host.Frames(50);
            Assert.Equal("skill1_ready", hero.Animator.CurrentState);

            // Continuing starts the cast animation, and no cooldown runs while the cast is still
            // going. About 20 frames later the skill ends (index -1) and the cooldown exceeds 4.5
            // seconds.
            hero.OnHandleAgentMsg(new AgentContinueCastSkillMsg(null, pos));
            Host.Frames(5);
            Assert.Equal("skill1_cast", hero.Animator.CurrentState);
            Assert.Equal(0, hero.CDController.GetSkillCd(skill_id));
            Host.Frames(20);
            Assert.Equal(-1, hero.CurrentSkillIndex);
            Assert.True(hero.CDController.GetSkillCd(skill_id) > 4.5f);

            // A cast during cooldown is refused at once, so no frames are needed before the check.
            hero.OnHandleAgentMsg(new AgentCastSkillMsg(skill_id, null, pos));
            Assert.Equal(-1, hero.CurrentSkillIndex);
        }

        [Fact]
        public void FreezingInterruptsTheCastAndBlocksTheNext()
        {
            BattleScene.Build();
            var hero = Game.UnitManager.GetAttackerHeros()[0];
            int skill_id = hero.SkillList[0].Id;
            hero.OnHandleAgentMsg(new AgentCastSkillMsg(skill_id, null, Vector3.zero, true));
            Host.Frames(5);
            // Adding Frozen cancels the running cast immediately and refuses a new one. A unit
            // whose health is set to 0 is dead and refuses casts even after Frozen is removed.
            hero.AddStatusTag(UnitStatusTag.Frozen);
            Assert.Equal(-1, hero.CurrentSkillIndex);
            hero.OnHandleAgentMsg(new AgentCastSkillMsg(skill_id, null, Vector3.zero));
            Assert.Equal(-1, hero.CurrentSkillIndex);
            hero.RemoveStatusTag(UnitStatusTag.Frozen);
            hero.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Health, 0));
            Assert.True(hero.IsDead());
            hero.OnHandleAgentMsg(new AgentCastSkillMsg(skill_id, null, Vector3.zero));
            Assert.Equal(-1, hero.CurrentSkillIndex);
        }
    }
}
