namespace obneto.game
{
    // 屏蔽字库
    public static class TextFiltra
    {
        static readonly string[] _words = { "fuck", "shit", "bitch", "傻逼", "操你", "妈的", "法轮" };

        public static bool IsIillegalS(string str)
        {
            if (string.IsNullOrEmpty(str))
            {
                return false;
            }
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
