/*
 * Keeps the saved account name and password and the two sound switches in Save storage.
 * SetUsername and SaveSoundSet write their values and then call Save.SaveNow, so changes persist
 * at once. CreateAccount only makes new credentials and leaves saving them to the caller.
 */
using System;

namespace obneto.game
{
    public static class UsernameUtil
    {
        const string KeyName = "iu_username";
        const string KeyPassword = "iu_password";

        public static string username
        {
            // Returns an empty string when nothing is stored, so an unset account reads the same
            // as one cleared with null.
            get { return Save.GetString(KeyName, string.Empty); }
        }

        public static string password
        {
            get { return Save.GetString(KeyPassword, string.Empty); }
        }

        // null 清除保存的账号
        public static void SetUsername(string name, string pwd)
        {
            Save.SetString(KeyName, name ?? string.Empty);
            Save.SetString(KeyPassword, pwd ?? string.Empty);
            Save.SaveNow();
        }

        // 第一次启动的新账号: 服务器在第一次登录时创建
        public static void CreateAccount(out string name, out string pwd)
        {
            // Format "N" gives 32 hex digits with no dashes. The name is "u" plus the first 10
            // digits, and the password is the next 12.
            string id = Guid.NewGuid().ToString("N");
            name = "u" + id.Substring(0, 10);
            pwd = id.Substring(10, 12);
        }

        public static void LoadSoundSet()
        {
            Const.IsYinxiaoOn = Save.GetBool("iu_yinxiao", true);
            Const.IsYinyueOn = Save.GetBool("iu_yinyue", true);
        }

        public static void SaveSoundSet()
        {
            Save.SetBool("iu_yinxiao", Const.IsYinxiaoOn);
            Save.SetBool("iu_yinyue", Const.IsYinyueOn);
            Save.SaveNow();
        }
    }
}
