/*
 * Boots the game: the object persists across scene loads and debug settings are applied when
 * needed. A coroutine then finishes local setup in order and opens the cover scene, while Update
 * ticks PingLogic every frame.
 */
using System.Collections;
using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    // 启动对象: 配置, 语言, 网关, 然后进封面场景
    public class App : MonoBehaviour
    {
        public static bool isDebug;

        void Start()
        {
            DontDestroyOnLoad(gameObject);
            if (isDebug)
            {
                LSSetting.SetDebug();
            }
            StartCoroutine(StartCo());
        }

        IEnumerator StartCo()
        {
            // Waits for the proto item coroutine to finish, so every step after it runs with that
            // data loaded.
            yield return StartCoroutine(ProtoItemManager.InitLocal());
            UsernameUtil.LoadSoundSet();
            LanguageUtil.LoadLocallangdata();
            GatewayUtil.Init();
            Manager.LoadLevel(SceneType.COVER);
        }

        void Update()
        {
            PingLogic.Update();
        }
    }
}
