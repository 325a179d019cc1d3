/*
 * Replaces a UILabel's text with the translated text for a key, either when the component starts
 * or on demand.
 */
using obneto.game.tcp.pro;
using UnityEngine;

namespace obneto.game
{
    // 多语言: 把同节点 UILabel 的文字换成 key 对应的文本 (key 为空时取 label 原文)
    public class IULocalize : MonoBehaviour
    {
        public string key;

        void Start()
        {
            DoRefreshLocalize();
        }

        public void DoRefreshLocalize()
        {
            UILabel label = GetComponent<UILabel>();
            if (label == null)
            {
                return;
            }
            if (string.IsNullOrEmpty(key))
            {
                // The label's text is stored as the key, so later refreshes translate the original
                // text and not the translation.
                key = label.text;
            }
            string text = LanguageUtil.GetText(key);
            // A null translation leaves the label unchanged.
            if (text != null)
            {
                label.text = text;
            }
        }
    }
}
