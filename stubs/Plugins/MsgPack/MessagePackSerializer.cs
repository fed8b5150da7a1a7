// Stand-in for MsgPack.Cli serialization: packing a value into a stream (the wire format is the MessagePack package's).
using System.IO;

namespace MsgPack.Serialization
{
    public class SerializationContext { }

    public static class MessagePackSerializer
    {
        public static MessagePackSerializer<T> Get<T>() { return new MessagePackSerializer<T>(); }
    }

    public class MessagePackSerializer<T>
    {
        public void Pack(Stream stream, T objectTree) { global::MessagePack.MessagePackSerializer.Serialize(stream, objectTree); }
    }
}
