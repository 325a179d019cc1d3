/*
 * Gives an LSMessage a typed one-shot callback. The constructor registers handlers for the server
 * reply and for timeout; both set isFinish, and they hand the stored Action<T> either the response
 * cast to T or default(T) on timeout. The callback is cleared after it runs, so a second
 * completion calls nothing, and one set after completion is never called.
 */
using System;
using Debugger;
using obneto.game.tcp.pro;
using Lockstep;
using ProtoBuf;

namespace obneto.game.ls
{
    public class LSMessage<T> : LSMessage
    {
        public bool isFinish { get; protected set; }

        public bool isTimeout { get; protected set; }

        private Action<T> _ls_callback;

        public LSMessage(IProtoObject csPB, IProtoObject scPB) : base(csPB, scPB)
        {
            SetSCCallback(_ls_OnCallback);
            SetTimeoutCallback(_ls_OnTimeout);
        }

        private void _ls_OnCallback(GTCPMessage msg)
        {
            isTimeout = false;
            DoCallback(msg, false);
        }

        private void _ls_OnTimeout()
        {
            isTimeout = true;
            DoCallback(null, true);
        }

        private void DoCallback(GTCPMessage msg, bool isTimeout)
        {
            isFinish = true;
            if (!isTimeout)
            {
                // The cast throws InvalidCastException if the response object is not a T.
                ExecuteCallback((T) msg.response);
            }
            else
            {
                ExecuteCallback(default(T));
            }
        }

        public void SetCallback(Action<T> callback)
        {
            this._ls_callback = callback;
        }

        private void ExecuteCallback(T response)
        {
            if (this._ls_callback != null)
            {
                _ls_callback(response);
                _ls_callback = null;
            }
        }
    }
}
