using UnityEngine;

namespace TellaDor.Services
{
    /// <summary>
    /// The mirrors' regulation limits: the (x, y) angles, in degrees from the mirror's rest pose,
    /// within which a mirror counts as well adjusted, and the farthest a randomized mirror is put.
    /// </summary>
    public partial class RearviewService
    {
        private const string SERVICE_INITIALIZED_TWICE_ERRMSG = "Service {0} has been initialized twice";

        private Vector2 _correctAnglesMinValue = new Vector2(-2f, -2f);
        private Vector2 _correctAnglesMaxValue = new Vector2(2f, 2f);
        private Vector2 _randomCapAnglesMinValue = new Vector2(-10f, -10f);
        private Vector2 _randomCapAnglesMaxValue = new Vector2(10f, 10f);
    }
}
