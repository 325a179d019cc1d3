/*
 * Shows one icon node per buff under a grid and reuses nodes: hidden ones go to an unused list and
 * are taken back before any new copy of the item template is made. UpdateGroupBuffChixu rebuilds
 * the whole set from a buff-to-count map. OnGroupBuffChixuChange sets or removes a single buff.
 * Both reposition the grid afterwards. SetOffset raises the tip by offsetY from where it stood on
 * its first call.
 */
using System.Collections.Generic;
using UnityEngine;
using obneto.game.model;

namespace obneto.game.ls
{
    // 队长头顶的持续buff图标（图标名=buff id，层数>1显示 xN）
    public class HeroPropTip : MonoBehaviour
    {
        public UIGrid grid;
        public Transform item; // 模板：子节点 icon(UISprite)、count(UILabel)
        public float offsetY = 100;

        /// <summary>
        /// Buffs currently shown, each owning one node. A node is either in this map or in _unused,
        /// never both.
        /// </summary>
        Dictionary<IBuff, Transform> _items = new Dictionary<IBuff, Transform>();
        List<Transform> _unused = new List<Transform>();
        Vector3 _basePos;
        bool _hasBasePos;

        public void Clear()
        {
            foreach (var kv in _items)
            {
                kv.Value.gameObject.SetActiveIfNot(false);
                _unused.Add(kv.Value);
            }
            _items.Clear();
        }

        public void UpdateGroupBuffChixu(Dictionary<IBuff, int> buffs)
        {
            Clear();
            if (buffs != null)
            {
                foreach (var kv in buffs)
                {
                    // Counts of zero or less get no node.
                    if (kv.Value > 0)
                        SetItem(kv.Key, kv.Value);
                }
            }
            grid.Reposition();
        }

        public void OnGroupBuffChixuChange(IBuff buff, bool add, int count)
        {
            if (count > 0)
            {
                SetItem(buff, count);
            }
            else if (_items.TryGetValue(buff, out var node))
            {
                node.gameObject.SetActiveIfNot(false);
                _unused.Add(node);
                _items.Remove(buff);
            }
            grid.Reposition();
        }

        public void SetOffset(bool value)
        {
            if (!_hasBasePos)
            {
                // The base position is captured once, so repeated calls toggle between the same
                // two positions instead of stacking offsets.
                _basePos = transform.localPosition;
                _hasBasePos = true;
            }
            transform.localPosition = value ? _basePos + new Vector3(0, offsetY, 0) : _basePos;
        }

        void SetItem(IBuff buff, int count)
        {
            Transform node;
            if (!_items.TryGetValue(buff, out node))
            {
                if (_unused.Count > 0)
                {
                    // Nodes are taken from the end of the list, so removing them does not shift
                    // the others.
                    node = _unused[_unused.Count - 1];
                    _unused.RemoveAt(_unused.Count - 1);
                }
                else
                {
                    node = Pools.InstantiateUI(item, grid.transform);
                }
                _items[buff] = node;
                // The sprite name is set only when a node is first bound to a buff; a bound node
                // keeps its buff's icon.
                node.Find("icon").GetComponent<UISprite>().spriteName = buff.id;
            }
            node.gameObject.SetActiveIfNot(true);
            // A count of 1 shows no text; a count of 3 shows "x3".
            node.Find("count").GetComponent<UILabel>().text = count > 1 ? "x" + count : string.Empty;
        }
    }
}
