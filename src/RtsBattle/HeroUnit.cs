/*
 * Adds a config Id and a LineRenderer to BaseUnit; the renderer is created disabled on Awake and a
 * shape's Draw can fill it.
 */
using UnityEngine;

namespace RtsBattle
{
    public class HeroUnit : BaseUnit
    {
        // 英雄配置Id
        public int Id { get; set; }

        // 技能范围预览
        public LineRenderer LineRenderer { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            LineRenderer = gameObject.AddComponent<LineRenderer>();
            LineRenderer.enabled = false;
        }
    }
}
