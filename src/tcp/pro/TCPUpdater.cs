/*
 * Created by TCP.Connect; forwards Unity's per-frame Update to TCP.Update.
 */
namespace obneto.game.tcp.pro
{
    using UnityEngine;

    // 每帧在主线程上处理收到的包和超时
    public class TCPUpdater : MonoBehaviour
    {
        private void Update()
        {
            TCP.Update();
        }
    }
}
