/*
 * Scene component that exposes a DuwuNode reference; BattleLSScene uses it as its info type.
 */
using UnityEngine;
using Lockstep;

namespace obneto.game.ls
{
    public class BattleLSSceneInfo: MonoBehaviour {
        public DuwuNode duwu_node;
    }
}
