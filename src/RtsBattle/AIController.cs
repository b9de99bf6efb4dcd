using UnityEngine;

namespace RtsBattle
{
    /// <summary>
    /// A unit's AI component; the skill button turns it off while the player casts.
    /// </summary>
    public class AIController : MonoBehaviour
    {
    }
}
