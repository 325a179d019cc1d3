using System.Collections;
using UnityEngine;
using obneto.game.tcp.pro;

namespace obneto.game
{
    // the start object: config, language, gateway, then the cover scene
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
