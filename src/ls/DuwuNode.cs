/*
 * Holds the four wall transforms, left, right, top and bottom, as assigned on the component.
 */
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// 毒雾的四面墙
    /// </summary>
    public class DuwuNode : MonoBehaviour
    {
        public Transform duwu_left;
        public Transform duwu_right;
        public Transform duwu_top;
        public Transform duwu_bottom;
    }
}
