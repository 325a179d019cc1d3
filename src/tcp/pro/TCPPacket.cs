/*
 * Turns messages into length-prefixed frames and back again. Pack serializes a message behind an
 * 8-byte header. Read takes one frame from a stream, looks up its id in a registry, and merges the
 * body into a new instance of the matching type. The registry is built once by reflection over
 * every concrete IProtoObject in that interface's assembly that has a parameterless constructor.
 * SocketClient calls Pack when sending and Read in its reader loop.
 */
namespace obneto.game.tcp.pro
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using ProtoBuf;

    // 帧格式 (小端): [uint32 length][uint32 p_msgId][protobuf body], length = 4 + body 长度
    public static class TCPPacket
    {
        private static Dictionary<uint, Type> _types;

        private static Dictionary<uint, Type> Types
        {
            get
            {
                if (_types == null)
                {
                    var types = new Dictionary<uint, Type>();
                    foreach (Type type in typeof(IProtoObject).Assembly.GetTypes())
                    {
                        if (!type.IsAbstract && typeof(IProtoObject).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null)
                        {
                            // An instance is created only to read p_msgId, because it is an
                            // instance property.
                            var msg = (IProtoObject) Activator.CreateInstance(type);
                            if (types.ContainsKey(msg.p_msgId))
                            {
                                // Two types sharing one id would make incoming frames ambiguous,
                                // so the first access throws instead.
                                throw new InvalidOperationException("msgId " + msg.p_msgId + " used by " + types[msg.p_msgId].Name + " and " + type.Name);
                            }
                            types[msg.p_msgId] = type;
                        }
                    }
                    // _types is assigned only after the scan finishes, so if the scan throws,
                    // _types stays null and the next access scans again.
                    _types = types;
                }
                return _types;
            }
        }

        public static Type GetType(uint msgId)
        {
            Type type;
            return Types.TryGetValue(msgId, out type) ? type : null;
        }

        public static IProtoObject Create(uint msgId)
        {
            Type type = GetType(msgId);
            return type == null ? null : (IProtoObject) Activator.CreateInstance(type);
        }

        public static byte[] Pack(IProtoObject msg)
        {
            var body = new MemoryStream();
            // Eight zero bytes reserve room for the header, so the body is serialized right after
            // them and the header is filled in afterwards.
            body.Write(new byte[8], 0, 8);
            Serializer.NonGeneric.Serialize(body, msg);
            byte[] frame = body.ToArray();
            // The length field counts the id and the body but not itself. A 10-byte body gives an
            // 18-byte frame whose length field is 14.
            BitConverter.TryWriteBytes(new Span<byte>(frame, 0, 4), (uint) (frame.Length - 4));
            BitConverter.TryWriteBytes(new Span<byte>(frame, 4, 4), msg.p_msgId);
            // BitConverter writes in machine byte order, so on big-endian hosts both header fields
            // are reversed to keep the wire little-endian.
            if (!BitConverter.IsLittleEndian)
            {
                Array.Reverse(frame, 0, 4);
                Array.Reverse(frame, 4, 4);
            }
            return frame;
        }

        // 读一帧; 流结束返回 null
        public static IProtoObject Read(Stream stream)
        {
            byte[] head = new byte[8];
            if (!ReadFully(stream, head, 8))
            {
                return null;
            }
            // ReadUInt builds each value from little-endian bytes by shifting, so it matches Pack
            // on any host.
            uint length = ReadUInt(head, 0);
            uint msgId = ReadUInt(head, 4);
            // A length below 4 cannot hold the id, and a length above 16 MiB is refused before the
            // body is allocated.
            if (length < 4 || length > 16 * 1024 * 1024)
            {
                throw new InvalidDataException("bad frame length " + length);
            }
            byte[] body = new byte[length - 4];
            // If the stream ends mid-frame, this is treated like a clean end: Read returns null
            // and the partial frame is dropped.
            if (!ReadFully(stream, body, body.Length))
            {
                return null;
            }
            Type type = GetType(msgId);
            if (type == null)
            {
                // An unknown id throws. In SocketClient's reader, that ends reading for the
                // connection.
                throw new InvalidDataException("unknown msgId " + msgId);
            }
            object msg = Activator.CreateInstance(type);
            return (IProtoObject) Serializer.NonGeneric.Merge(new MemoryStream(body), msg);
        }

        private static uint ReadUInt(byte[] b, int offset)
        {
            return (uint) (b[offset] | b[offset + 1] << 8 | b[offset + 2] << 16 | b[offset + 3] << 24);
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                // Stream.Read may return fewer bytes than requested, so this loops. A return of 0
                // means the peer closed the stream.
                int n = stream.Read(buffer, read, count - read);
                if (n <= 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }
    }
}
