// Stand-in for MsgPack.Cli: reading one MessagePack object from a stream (the wire format is the MessagePack package's).
using System.IO;

namespace MsgPack
{
    public static class Unpacking
    {
        public static MessagePackObject UnpackObject(Stream source)
        {
            return new MessagePackObject(global::MessagePack.MessagePackSerializer.Deserialize<object>(source));
        }
    }

    // A packed string gives its text; any other value gives its JSON form.
    public struct MessagePackObject
    {
        readonly object value;
        internal MessagePackObject(object value) { this.value = value; }
        public override string ToString() { return value as string ?? Newtonsoft.Json.JsonConvert.SerializeObject(value); }
    }
}
