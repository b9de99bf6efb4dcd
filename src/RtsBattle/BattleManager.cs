/*
 * Loads the battle config in Awake and shares it through a static blackboard. In Start it bounds
 * the scene camera and spawns each configured troop through UnitFactory. Game adds this manager
 * last, so the other managers are set before it needs them. Each troop is a TroopUnit registered
 * as a unit; its hero and soldiers are added as members and also registered individually.
 */
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// Loads the battle config, then on start sets up the scene camera and spawns the configured
    /// troops.
    /// </summary>
    public class BattleManager : BaseManager
    {
        /// <summary>
        /// Static, so it is shared by every reader and replaced on each Init.
        /// </summary>
        public static RealBattleConfig m_config;
        public static BlackBoard m_blackboard;

        protected override void Init()
        {
            // IncludeFields is needed because the config classes use public fields; the converter
            // reads enums by name.
            var options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new JsonStringEnumConverter());
            string path = System.IO.Path.Combine(Application.streamingAssetsPath, "battle_config.json");
            // A missing file makes ReadAllText throw during Awake.
            m_config = JsonSerializer.Deserialize<RealBattleConfig>(System.IO.File.ReadAllText(path), options);

            m_blackboard = new BlackBoard();
            m_blackboard.SetVariable(BlackBoardName.CONFIG, m_config);
            // The collider-to-unit table starts empty.
            m_blackboard.SetVariable(BlackBoardName.COLLIDER_TO_UNIT_TABLE, new Dictionary<Collider, BaseUnit>());
        }

        void Start()
        {
            var field = m_config.m_battle_field_config;
            var camera = Game.CameraManager;
            // InitSceneCamera runs before the bounds and field-of-view limits are set.
            camera.InitSceneCamera();
            camera.SceneCameraMin = field.m_camera_min;
            camera.SceneCameraMax = field.m_camera_max;
            camera.SceneCameraMinFov = field.m_camera_min_fov;
            camera.SceneCameraMaxFov = field.m_camera_max_fov;

            var factory = new UnitFactory(m_blackboard);
            foreach (var troop_config in field.m_troop_list)
            {
                SpawnTroop(factory, troop_config);
            }
        }

        private void SpawnTroop(UnitFactory factory, TroopConfig config)
        {
            var troop = new GameObject("troop_" + config.m_hero_id).AddComponent<TroopUnit>();
            troop.CampType = config.m_camp;
            troop.transform.position = config.m_position;
            troop.transform.rotation = Quaternion.Euler(0, config.m_direction, 0);
            Game.UnitManager.AddUnit(troop);

            // The cast throws InvalidCastException if the hero tag does not produce a HeroUnit.
            var hero = (HeroUnit)factory.CreateUnit(config.m_hero, true, true);
            hero.Id = config.m_hero_id;
            // The troop moves at the hero's speed, through both its stats and its NavMeshAgent.
            troop.Speed = hero.Speed;
            troop.MaxSpeed = hero.MaxSpeed;
            troop.NavAgent.speed = hero.Speed;
            AddMember(troop, hero);
            for (int i = 0; i < config.m_soldier_count; i++)
            {
                AddMember(troop, factory.CreateUnit(config.m_soldier, true, true));
            }
            // TroopManager gets the troop only after all its members are in.
            Game.TroopManager.RegisterTroop(troop);
        }

        private void AddMember(TroopUnit troop, BaseUnit unit)
        {
            // A member takes its troop's camp, whatever the factory gave it.
            unit.CampType = troop.CampType;
            Game.UnitManager.AddUnit(unit);
            troop.AddMember(unit);
        }

        /// <summary>
        /// Plays the skill's camera close-up, when its config names one.
        /// </summary>
        public void OnSkillCloseup(BaseUnit unit, int skill_id)
        {
            // An unknown skill id throws KeyNotFoundException.
            var skill_config = m_config.m_skill_config_dict[skill_id];
            if (!string.IsNullOrEmpty(skill_config.m_closeup_anim))
            {
                Game.CameraManager.PlayAnimation(skill_config.m_closeup_anim, skill_config.m_closeup_duration);
            }
        }
    }
}
