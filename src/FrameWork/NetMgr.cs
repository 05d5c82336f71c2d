/*
 * Moves network events from socket callback threads to Unity's main thread. AddEvent queues a
 * command id and payload under a lock, and Update drains the queue each frame, passing each
 * message in arrival order to DelegateMgr's receiveNetMessage handler.
 */
using System.Collections.Generic;
using UnityEngine;

namespace FrameWork
{
    public class NetMgr : MonoSingleton<NetMgr>
    {
        TCPSocketClient socket;
        readonly object m_lockObject = new object();
        /// <summary>
        /// Static, so the queue belongs to the type; it is only touched inside the lock.
        /// </summary>
        static Queue<KeyValuePair<int, byte[]>> mReceiveMsg = new Queue<KeyValuePair<int, byte[]>>(10);
        protected override void Awake()
        {
            base.Awake();
            socket = new TCPSocketClient();
        }

        /// <summary>
        /// 收到消息处理
        /// </summary>
        /// <param name="commandId"></param>
        /// <param name="buffer"></param>
        public void AddEvent(short commandId, byte[] buffer)
        {
            lock (m_lockObject)
            {
                mReceiveMsg.Enqueue(new KeyValuePair<int, byte[]>(commandId, buffer));
            }
        }

        void Update()
        {
            // Handlers run while the lock is held, so an AddEvent call from a socket thread waits
            // until the whole queue has been processed.
            lock (m_lockObject)
            {
                if (mReceiveMsg.Count > 0)
                {
                    while (mReceiveMsg.Count > 0)
                    {
                        KeyValuePair<int, byte[]> message = mReceiveMsg.Dequeue();
                        Notify(message.Key, message.Value);
                    }
                }
            }
        }

        void Notify(int commandId, byte[] buff)
        {
            Singleton<DelegateMgr>.Instance.receiveNetMessage?.Invoke(commandId, buff);
        }
    }
}
