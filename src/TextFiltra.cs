/*
 * Checks text against a word list loaded once from the Resources text asset "textfiltra", one
 * trimmed, non-empty entry per line.
 */
namespace obneto.game
{
    // 屏蔽字库: res/textfiltra.txt, 一行一个
    public static class TextFiltra
    {
        static string[] _words;

        public static bool IsIillegalS(string str)
        {
            // Null or empty input returns false before the list is ever loaded.
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
            if (_words == null)
            {
                _words = UnityEngine.Resources.Load<UnityEngine.TextAsset>("textfiltra").text.Split('\n', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries);
            }
            // Matching is by substring on the lowercased input: a list entry "abc" flags "xABCy".
            string lower = str.ToLowerInvariant();
            for (int i = 0; i < _words.Length; i++)
            {
                if (lower.Contains(_words[i]))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
