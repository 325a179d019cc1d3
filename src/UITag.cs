/*
 * Single-select tab group over existing GameObjects. A click selects a tab and reports its index.
 * SetSelectIndex restyles every tab: it colours the first label found and the tab's own sprite,
 * and swaps sprite names when they are given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace obneto.game
{
    // 页签: 点一个选中一个 (文字色/底色/底图随选中变化), 点击回调 onSelect(index)
    public class UITag
    {
        List<GameObject> _tags;
        Color32 _labelNormal, _labelSelect, _bgNormal, _bgSelect;
        string _spriteNormal, _spriteSelect;
        Action<int> _onSelect;

        public int selectIndex { get; private set; }

        public static UITag CreatTag(List<GameObject> tags, Color32 labelNormal, Color32 labelSelect, Color32 bgNormal, Color32 bgSelect,
            string spriteNormal, string spriteSelect, int index, Action<int> onSelect)
        {
            UITag tag = new UITag
            {
                _tags = tags,
                _labelNormal = labelNormal,
                _labelSelect = labelSelect,
                _bgNormal = bgNormal,
                _bgSelect = bgSelect,
                _spriteNormal = spriteNormal,
                _spriteSelect = spriteSelect,
                _onSelect = onSelect,
            };
            for (int i = 0; i < tags.Count; i++)
            {
                // Copy of i for the closure; capturing i itself would give every tab the final
                // loop value, tags.Count.
                int n = i;
                // The handler is added with +=, so earlier onClick handlers on the tab are kept.
                UIEventListener.Get(tags[i]).onClick += go => tag.OnClick(n);
            }
            tag.SetSelectIndex(index);
            return tag;
        }

        void OnClick(int index)
        {
            SetSelectIndex(index);
            if (_onSelect != null)
            {
                _onSelect(index);
            }
        }

        // 只改显示, 不回调
        public void SetSelectIndex(int index)
        {
            selectIndex = index;
            for (int i = 0; i < _tags.Count; i++)
            {
                // An index outside 0..Count-1, such as -1, leaves every tab in the normal style.
                bool select = i == index;
                GameObject go = _tags[i];
                // GetComponentInChildren checks the tab itself first, then its children, and uses
                // the first UILabel it finds.
                UILabel label = go.GetComponentInChildren<UILabel>();
                if (label != null)
                {
                    label.color = select ? _labelSelect : _labelNormal;
                }
                UISprite bg = go.GetComponent<UISprite>();
                if (bg != null)
                {
                    bg.color = select ? _bgSelect : _bgNormal;
                    string sprite = select ? _spriteSelect : _spriteNormal;
                    // A null sprite name leaves the background's current sprite in place, while
                    // the colours still change.
                    if (sprite != null)
                    {
                        bg.spriteName = sprite;
                    }
                }
            }
        }
    }
}
