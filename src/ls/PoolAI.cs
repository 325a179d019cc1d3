/*
 * Keeps inactive Ai components under one GameObject. Spawn reuses a freed Ai or instantiates the
 * ls_ai prefab under this transform. Despawn only deactivates the Ai and stacks it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game.ls
{
    /// <summary>
    /// AI 对象池
    /// </summary>
    public class PoolAI : MonoBehaviour
    {
        readonly Stack<Ai> _free = new Stack<Ai>();

        public static PoolAI Create(string name)
        {
            return new GameObject(name).AddComponent<PoolAI>();
        }

        public Ai Spawn()
        {
            Ai ai = null;
            // Pops entries until a live one turns up, dropping any that Unity destroyed while they
            // were pooled.
            while (_free.Count > 0 && !ai)
                ai = _free.Pop();
            if (!ai)
            {
                var trans = Pools.Instantiate(BattleLSScene.ls_ai);
                trans.SetParent(transform, false);
                ai = trans.GetComponent<Ai>();
            }
            ai.gameObject.SetActive(true);
            return ai;
        }

        public void Despawn(Ai ai)
        {
            ai.gameObject.SetActive(false);
            _free.Push(ai);
        }
    }
}
