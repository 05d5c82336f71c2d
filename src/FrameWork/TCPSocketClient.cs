/*
 * Client side of a length-prefixed TCP protocol that carries protobuf messages. ConnectServer
 * resolves the host and starts an async connect; OnConnect then posts a Connect event and starts a
 * read loop. In that loop, OnRead passes each chunk to OnReceive, which appends it to memStream,
 * cuts out complete frames and keeps any partial tail; Decode then splits each frame into a
 * command id and a payload that go to NetMgr. Sending runs the other way: Encode prefixes the
 * payload with its command id and length, and WriteMessage adds the frame length and writes
 * asynchronously. A failed connect or read closes the client and posts an Exception or Disconnect
 * event.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Google.Protobuf;

namespace FrameWork
{
    public class TCPSocketClient
    {
        private TcpClient client = null;
        private NetworkStream outStream = null;
        /// <summary>
        /// Largest chunk taken per BeginRead; a frame may span several reads.
        /// </summary>
        private const int MAX_READ = 8192;
        private byte[] byteBuffer = new byte[MAX_READ];
        /// <summary>
        /// Holds received bytes that do not yet form a complete frame, kept across reads; reader
        /// reads from this stream.
        /// </summary>
        MemoryStream memStream;
        BinaryReader reader;
        /// <summary>
        /// Size in bytes of the frame length prefix, a ushort.
        /// </summary>
        private int protocolLen = 2;
        private MessageParser mResponseParser;

        public TCPSocketClient()
        {
            memStream = new MemoryStream();
            reader = new BinaryReader(memStream);
        }

        public void ConnectServer(string host, int port)
        {
            client = null;
            try
            {
                IPAddress[] ips = Dns.GetHostAddresses(host);
                if (ips.Length == 0)
                {
                    Debug.LogError("host invalid");
                    return;
                }
                // The socket's address family follows the first resolved address.
                if (ips[0].AddressFamily == AddressFamily.InterNetworkV6)
                    client = new TcpClient(AddressFamily.InterNetworkV6);
                else
                    client = new TcpClient(AddressFamily.InterNetwork);
                client.SendTimeout = 1000;
                client.ReceiveTimeout = 1000;
                client.NoDelay = true;
                // OnConnect runs on a callback thread when the connect completes or fails.
                client.BeginConnect(host, port, new AsyncCallback(OnConnect), null);
            }
            catch (Exception e)
            {
                Close();
                Debug.LogError(e.Message);
            }
        }

        void OnConnect(IAsyncResult asr)
        {
            try
            {
                client.EndConnect(asr);
            }
            catch (Exception ex)
            {
                OnDisconnected(DisType.Exception, ex.Message);
                return;
            }
            outStream = client.GetStream();
            // Connect carries no payload, so null is queued.
            NetMgr.Instance.AddEvent(Protocal.Connect, null);
            outStream.BeginRead(byteBuffer, 0, MAX_READ, new AsyncCallback(OnRead), null);
        }
        /// <summary>
        /// 读取消息
        /// </summary>
        void OnRead(IAsyncResult asr)
        {
            int bytesRead = 0;
            try
            {
                lock (client.GetStream())         //读取字节流到缓冲区
                {
                    bytesRead = client.GetStream().EndRead(asr);
                }
                // A read of zero bytes means the server closed its side.
                if (bytesRead < 1)                //包尺寸有问题，断线处理
                {
                    OnDisconnected(DisType.Disconnect, "bytesRead < 1");
                    return;
                }
                OnReceive(byteBuffer, bytesRead);   //分析数据包内容，抛给逻辑层
                lock (client.GetStream())           //分析完，再次监听服务器发过来的新消息
                {
                    Array.Clear(byteBuffer, 0, byteBuffer.Length);   //清空数组
                    client.GetStream().BeginRead(byteBuffer, 0, MAX_READ, new AsyncCallback(OnRead), null);
                }
            }
            catch (Exception ex)
            {
                OnDisconnected(DisType.Exception, ex.Message);
            }
        }

        //关闭连接
        void OnDisconnected(DisType dis, string msg)
        {
            Close();
            Debug.LogError("Connection was closed by the server:>" + msg + " Distype:>" + dis);
            // An Exception close posts Protocal.Exception and a normal close posts
            // Protocal.Disconnect, both with no payload.
            NetMgr.Instance.AddEvent(dis == DisType.Exception ? (short)Protocal.Exception : (short)Protocal.Disconnect, null);
        }

        /// <summary>
        /// 接收消息
        /// </summary>
        void OnReceive(byte[] bytes, int length)
        {
            // New bytes are appended after any partial frame left from the previous read, then
            // parsing restarts from the beginning.
            memStream.Seek(0, SeekOrigin.End);
            memStream.Write(bytes, 0, length);
            //Reset to beginning
            memStream.Seek(0, SeekOrigin.Begin);
            // Example: 15 buffered bytes whose prefix says 10 leave 13, so one frame is taken and
            // 3 bytes remain. If the next prefix says 20 while only 1 byte follows, the position
            // steps back 2 and all 3 bytes are kept for the next read.
            while (RemainingBytes() > protocolLen)
            {
                // BinaryReader reads little-endian, the same byte order WriteMessage writes.
                ushort messageLen = reader.ReadUInt16();
                if (RemainingBytes() >= messageLen)
                {
                    MemoryStream ms = new MemoryStream();
                    BinaryWriter writer = new BinaryWriter(ms);
                    writer.Write(reader.ReadBytes(messageLen));
                    ms.Seek(0, SeekOrigin.Begin);
                    OnReceivedMessage(ms);

                }
                else
                {
                    //Back up the position two bytes
                    memStream.Position = memStream.Position - protocolLen;
                    break;
                }
            }
            //Keep any leftover bytes
            byte[] leftover = reader.ReadBytes((int)RemainingBytes());
            // The stream is rebuilt from the unparsed tail only, so consumed frames do not pile
            // up.
            memStream.SetLength(0);     //Clear  
            memStream.Write(leftover, 0, leftover.Length);
        }
        /// <summary>
        /// 信息及解析
        /// </summary>
        /// <param name="ms"></param>
        void OnReceivedMessage(MemoryStream ms)
        {
            BinaryReader messageReader = new BinaryReader(ms);
            byte[] message = messageReader.ReadBytes((int)(ms.Length - ms.Position));
            // commandID stays 0 for an empty body; the buffer is null when there is no payload or
            // decoding fails.
            var buffer = Decode(message, out short commandID);
            NetMgr.Instance.AddEvent(commandID, buffer);
        }

        //   [MessageLength(2)][CommandID(2)][DataLength(4)][ProtoBufData]
        public void SendMessage(short commandId,IMessage data)
        {
            // Frame for a 5-byte message with command 7: ushort 11, short 7, int 5, then the 5
            // bytes, 13 bytes in total.
            byte[] buffer = Encode(commandId, data.ToByteArray());
            WriteMessage(buffer);
        }
        /// <summary>
        /// BinaryWriter writes the short and the int little-endian, the layout Decode reads back.
        /// </summary>
        byte[] Encode(short commandID, byte [] data)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(commandID);//CommandId
            writer.Write(data.Length);
            writer.Write(data);
            return stream.ToArray();
        }
        byte[] Decode(byte[] data, out short commandID)
        {
            commandID = 0;
            try
            {
                if (data.Length > 0)
                {
                    BinaryReader reader = new BinaryReader(new MemoryStream(data));
                    commandID = reader.ReadInt16();                                  //CommandId 
                    Debug.Log(string.Format("====Decode====commandID=={0}===", commandID));
                    int length = reader.ReadInt32();                                 // Length
                    Debug.Log(string.Format("====Decode====length==={0}==", length));
                    // The payload is read only if the declared length is positive; ReadBytes
                    // returns fewer bytes when the body is shorter than declared.
                    if (length > 0)
                    {
                        return reader.ReadBytes(length);
                    }
                }
            }
            catch (System.Exception e)
            {
                Debug.LogError("[Network] Decode error:\n" + e);
            }
            return null;
        }
        void WriteMessage(byte[] message)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                ms.Position = 0;
                BinaryWriter writer = new BinaryWriter(ms);
                // The prefix is a ushort, so a body longer than 65535 bytes wraps in this cast.
                ushort len = (ushort)message.Length;
                writer.Write(len);                     //写消息长度
                writer.Write(message);                 //写消息体
                writer.Flush();
                // When not connected, the frame is dropped and an error is logged.
                if (client != null && client.Connected)
                {
                    byte[] payload = ms.ToArray();
                    // OnWrite only completes the write and logs errors; it does not close the
                    // connection.
                    outStream.BeginWrite(payload, 0, payload.Length, new AsyncCallback(OnWrite), null);
                }
                else
                {
                    Debug.LogError("client.connected----->>false");
                }
            }
        }

        void OnWrite(IAsyncResult r)
        {
            try
            {
                outStream.EndWrite(r);
            }
            catch (Exception ex)
            {
                Debug.LogError("OnWrite--->>>" + ex.Message);
            }
        }

        long RemainingBytes()
        {
            return memStream.Length - memStream.Position;
        }

        /// <summary>
        /// 关闭链接
        /// </summary>
        public void Close()
        {
            // client.Close runs only while connected; either way the reference is cleared, so a
            // second call does nothing.
            if (client != null)
            {
                if (client.Connected)
                {
                    client.Close();
                }
                client = null;
            }
        }
    }
}
