using System.Collections.Generic;
using RtsBattle;
using UnityEngine;

public class SkillButton : MonoBehaviour
{
    /// <summary>
    /// Real seconds that separate a tap from a hold; real time is used because the game is paused
    /// during the press, and a tap gets no preview and an automatically chosen target.
    /// </summary>
    private const float FAST_RELEASE_TIME = 0.2f;

    [SerializeField]
    private int m_skill_id;
    [SerializeField]
    private BaseUnit m_unit;
    [SerializeField]
    private TroopUnit m_troop_unit;
    private RealBattleConfig m_config;

    private Camera m_scene_camera;

    private UIButton m_button;

    public int SkillIndex { get; set; }

    /// <summary>
    /// Reads 0 when no troop is bound, as after InitFakeUnit.
    /// </summary>
    public int TroopUnitId { get { return m_troop_unit ? m_troop_unit.GetUnitId() : 0; } }

    private LineRenderer m_release_range_renderer;
    /// <summary>
    /// Last ground point found by CheckPressZone, clamped to the release range; used as the cast
    /// target on a slow release.
    /// </summary>
    private Vector3 m_mouse_pos = Vector3.zero;
    /// <summary>
    /// Set only when a press starts a cast, so hold timing is measured from that press.
    /// </summary>
    private float m_last_press_time;
    private bool m_pressed;
    public bool Pressed { get { return m_pressed; } }
    // False when the press only switched to the skill the unit is already casting.
    private bool m_press_started_cast;

    /// <summary>
    /// Set only by InitFakeUnit; on release it spreads the anger reset to the troops of all the
    /// player's heroes.
    /// </summary>
    private bool m_is_global;

    // Use this for initialization
    void Awake()
    {
        m_button = transform.GetComponent<UIButton>();

        GameObject scene_camera_go = GameObject.Find("scene_camera");
        if (scene_camera_go)
        {
            m_scene_camera = scene_camera_go.GetComponent<Camera>();
        }

        // A renderer on the button itself draws the release-range shape, separate from the hero's
        // own LineRenderer, which draws the skill zone.
        m_release_range_renderer = transform.gameObject.GetComponent<LineRenderer>();
        if (!m_release_range_renderer)m_release_range_renderer = transform.gameObject.AddComponent<LineRenderer>();
        m_release_range_renderer.material = new Material(Shader.Find("Particles/Additive"));
        m_release_range_renderer.SetColors(Color.green, Color.green);

        // Read in Awake, so BattleManager.m_config must already be set when this component wakes.
        m_config = BattleManager.m_config;
    }

    void Start()
    {
 
    }

    /// <summary>
    /// Builds a Monster4 unit in the player's camp at the centre of the first grid graph, hides all
    /// its renderers and binds the button to that unit's first skill with no troop.
    /// </summary>
    private bool InitFakeUnit()
    {
        var unit_factory = new UnitFactory(BattleManager.m_blackboard);
        m_unit = unit_factory.CreateUnit(EnumUnitTag.Monster4, true, false);
        m_unit.name = "global_skill_unit";
        m_unit.CampType = m_config.m_battle_field_config.m_player_camp;
        m_unit.transform.position = (AstarPath.active.graphs[0] as Pathfinding.GridGraph).center;
        m_troop_unit = null;
        SkillIndex = 0;
        m_skill_id = m_unit.SkillList[SkillIndex].Id;

        var renders = m_unit.GetComponentsInChildren<Renderer>();
        foreach (var render in renders)
        {
            render.enabled = false;
        }

        m_is_global = true;
        return true;
    }

    public bool InitWithUnit(int hero_id)
    {
        if (hero_id == 0)
        {
            return InitFakeUnit();
        }

        List<HeroUnit> hero_list = null;
        if (m_config.m_battle_field_config.m_player_camp == CampType.Attacker)
        {
            hero_list = Game.UnitManager.GetAttackerHeros();
        }
        else
        {
            hero_list = Game.UnitManager.GetDefenderHeros();
        }

        foreach (var hero in hero_list)
        {
            if (hero.Id == hero_id)
            {
                return InitWithUnit(hero);
            }
        }

        return false;
    }

    /// <summary>
    /// Binds the unit and its troop and always selects the unit's first skill.
    /// </summary>
    public bool InitWithUnit(BaseUnit unit)
    {
        m_unit = unit;
        m_troop_unit = Game.TroopManager.GetTroopFromUnit(m_unit);
        SkillIndex = 0;
        m_skill_id = m_unit.SkillList[SkillIndex].Id;
        return true;
    }


    /// <summary>
    /// Sends an immediate cast of the selected skill at the unit's own position and triggers the
    /// skill close-up.
    /// </summary>
    private void CastSkill()
    {
        Vector3 target_pos;
        var skill = m_unit.SkillList[SkillIndex];
        //无释放距离的技能朝前发射一条数十米长的射线
        if (skill.SkillConfig.m_release_range > 0)
        {
            target_pos = m_unit.transform.position + m_unit.transform.forward * skill.SkillConfig.m_release_range / 2;
        }
        else
        {
            target_pos = m_unit.transform.position + m_unit.transform.forward * 10;
        }

        m_unit.OnHandleAgentMsg(new AgentCastSkillMsg(skill.Id, null, m_unit.transform.position));

        Game.BattleManager.OnSkillCloseup(m_unit, skill.Id);
    }

    /// <summary>
    /// Press and release arrive as separate calls, and the release branch depends on
    /// m_press_started_cast from the matching press.
    /// </summary>
    void OnPress(bool press)
    {
        m_pressed = press;
        if (press)
        {
            Game.CameraManager.SetMapDraggable(false);

            //只为了更换技能时，不暂停游戏，也不提前释放技能
            m_press_started_cast = m_unit.CurrentSkillIndex != SkillIndex;
            if (m_press_started_cast)
            {
                DontDestroyObject<Game>.Instance.PauseGame();
                var ai = m_unit.GetComponent<AIController>();
                if (ai)
                {
                    ai.enabled = false;
                }

                var skill = m_unit.SkillList[SkillIndex];
                // The animator switches to unscaled time so the hero keeps animating while the
                // game is paused.
                m_unit.OnHandleAgentMsg(new AgentCastSkillMsg(skill.Id, null, m_unit.transform.position, true));
                m_unit.Animator.updateMode = AnimatorUpdateMode.UnscaledTime;
                m_last_press_time = Time.realtimeSinceStartup;
            }
        }
        else if (!m_press_started_cast)
        {
            // The press neither paused play nor started the skill: release only undoes the drag
            // lock and the hold preview.
            Game.CameraManager.SetMapDraggable(true);
            ((HeroUnit)m_unit).LineRenderer.enabled = false;
            m_release_range_renderer.enabled = false;
        }
        else
        {
            var skill = m_unit.SkillList[SkillIndex];

            // On a slow release the previewed point is used; a release under 0.2 s, such as 0.15
            // s, never ran the preview, so m_mouse_pos may be stale and FindSkillTarget picks the
            // point instead.
            var mouse_pos = m_mouse_pos;
            if (Time.realtimeSinceStartup - m_last_press_time < FAST_RELEASE_TIME)
            {
                mouse_pos = BattleUtil.FindSkillTarget(m_unit, skill.SkillConfig);
            }
            // 面向技能目标释放技能
            m_unit.transform.LookAt(mouse_pos);

            Game.CameraManager.SetMapDraggable(true);

            var skill_id = m_unit.SkillList[SkillIndex].Id;
            m_unit.OnHandleAgentMsg(new AgentContinueCastSkillMsg(null, mouse_pos));

            if (m_troop_unit)
            {
                m_troop_unit.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Anger, 0));
            }
            else if (m_is_global)
            {
                List<HeroUnit> hero_list = null;
                if (m_config.m_battle_field_config.m_player_camp == CampType.Attacker)
                {
                    hero_list = Game.UnitManager.GetAttackerHeros();
                }
                else
                {
                    hero_list = Game.UnitManager.GetDefenderHeros();
                }

                foreach (var hero in hero_list)
                {
                    var troop = Game.TroopManager.GetTroopFromUnit(hero);
                    if (troop.IsDead() == false && troop.Health > 0)
                    {
                        troop.OnHandleAgentMsg(new AgentDataChange(AgentDataType.Anger, 0));
                    }
                }
            }

            // Mirrors the press in reverse: AI back on, game resumed, animator back to normal
            // time.
            var ai = m_unit.GetComponent<AIController>();
            if (ai)
            {
                ai.enabled = true;
            }
            DontDestroyObject<Game>.Instance.ResumeGame();

            m_unit.Animator.updateMode = AnimatorUpdateMode.Normal;

            ((HeroUnit)m_unit).LineRenderer.enabled = false;

            m_release_range_renderer.enabled = false;

            Game.BattleManager.OnSkillCloseup(m_unit, skill_id);
        }
    }

    private void Update()
    {
        // A dead, frozen or dizzy unit disables the button, frees map dragging and skips the hold
        // preview for this frame.
        if (m_unit.IsDead() || m_unit.HasStatusTag(UnitStatusTag.Frozen) || m_unit.HasStatusTag(UnitStatusTag.Dizziness))
        {
            EnableButton(false);
            Game.CameraManager.SetMapDraggable(true);

            ((HeroUnit)m_unit).LineRenderer.enabled = false;

            return;
        }
        else
        {
            // Any remaining cooldown on the selected skill keeps the button disabled.
            if (m_unit.CDController.GetSkillCd(m_unit.SkillList[SkillIndex].Id) > 0)
            {
                EnableButton(false);
            }
            else
            {
                EnableButton(true);
            }
        }

        if (m_pressed)
        {
            CheckPressZone();
        }
    }

    private void CheckPressZone()
    {
        // For the first 0.2 real seconds of a hold both previews stay hidden and nothing is
        // computed.
        if (Time.realtimeSinceStartup - m_last_press_time >= FAST_RELEASE_TIME)
        {
            ((HeroUnit)m_unit).LineRenderer.enabled = true;
            m_release_range_renderer.enabled = true;
        }
        else
        {
            ((HeroUnit)m_unit).LineRenderer.enabled = false;
            m_release_range_renderer.enabled = false;
            return;
        }
        var skill = m_unit.SkillList[SkillIndex];
        int skill_range = skill.SkillConfig.m_release_range;

        Vector3 mousePosition = Input.mousePosition;
        Ray ray = m_scene_camera.ScreenPointToRay(mousePosition);

        RaycastHit g_hit;
        // Ray up to 1000 units against the ground layer; on a miss m_mouse_pos keeps its old value
        // and the unit does not turn.
        if (Physics.Raycast(ray, out g_hit, 1000, Const.GROUND_LAYER))
        {
            m_mouse_pos = g_hit.point;

            //有释放距离的技能，改变绘制方块的起点，也就是人物面朝的方向
            if (skill_range > 0)
            {
                var dir = m_mouse_pos - m_unit.transform.position;
                // Clamps to the release range along the same direction: with range 10, a cursor 15
                // units away gives a point 10 units away, while one 6 units away is kept.
                m_mouse_pos = m_unit.transform.position + Mathf.Min(skill_range, dir.magnitude) * dir.normalized;
            }

            //特效光圈
            m_unit.transform.LookAt(m_mouse_pos);
            // The zone preview is drawn only when the skill has a zone with a real shape.
            if (skill.ZoneConfig != null && skill.ZoneConfig.m_shape != EnumShapeType.None)
            {
                var shape = BattleUtil.GetSkillShape(skill.ZoneConfig, m_unit, null, m_mouse_pos);
                shape.Draw(((HeroUnit)m_unit).LineRenderer);
            }
        }

        // The release-range shape is drawn whenever the range is positive, even if the raycast
        // missed.
        if (skill_range > 0)
        {
            var shape = BattleUtil.GetSkillReleaseShape(skill.SkillConfig, m_unit);
            shape.Draw(m_release_range_renderer);
        }
    }

    /// <summary>
    /// Besides enabling the button, toggles its scale effect and sets the child "mask" sprite's
    /// fill to 1 when disabled and to 0 when enabled.
    /// </summary>
    public void EnableButton(bool enable)
    {
        m_button.isEnabled = enable;
        var scale = GetComponent<UIButtonScale>();
        if (scale)
        {
            GetComponent<UIButtonScale>().enabled = enable;
        }

        var mask_trans = transform.Find("mask");
        if (mask_trans)
        {
            var mask = mask_trans.GetComponent<UISprite>();
            mask.fillAmount = enable ? 0 : 1;
        }
    }

    public void UpdateUI()
    {
        // Nothing to refresh when no troop is bound.
        if (m_troop_unit)
        {
            m_troop_unit.UpdateHpAnger();
        }
    }

    /// <summary>
    /// Normalized cooldown of the currently selected skill, taken from the unit's cooldown
    /// controller.
    /// </summary>
    public float GetSkillCDNormalized()
    {
        return m_unit.CDController.GetSkillCdNormalized(m_unit.SkillList[SkillIndex].Id);
    }
}
