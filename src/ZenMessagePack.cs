/*
 * Converts between objects and server payload bytes. Payloads marked JSON are decoded as UTF-8 and
 * parsed by JsonUtility; MessagePack payloads are unpacked, turned into text with ToString and
 * then parsed the same way, or into a JSONObject in the one-argument form. Outgoing objects become
 * JSON text packed as a single MessagePack string, so the server receives JSON wrapped in
 * MessagePack.
 */
using System;
using System.IO;
using System.Text;
using Engine;
using MsgPack;
using MsgPack.Serialization;

public static class ZenMessagePack
{
    private static SerializationContext context = new SerializationContext();
    public static T DeserializeObject<T>(byte[] payLoadBytes, int payloadType)
    {
        // A payload type other than JSON or MESSAGE_PACK falls through to default(T), which is
        // null for reference types.
        if (payloadType == (int)WarpContentTypeCode.JSON)
        {
            string decodedStr = Encoding.UTF8.GetString(payLoadBytes, 0, payLoadBytes.Length);
            return UnityEngine.JsonUtility.FromJson<T>(decodedStr);
        }
        else if (payloadType == (int)WarpContentTypeCode.MESSAGE_PACK)
        {
            try
            {
                var deserializedMessage = Unpacking.UnpackObject(new MemoryStream(payLoadBytes));
                UIHelper.Log("--Payload: " + deserializedMessage.ToString(), false);
                string jsonStr = deserializedMessage.ToString();
                return UnityEngine.JsonUtility.FromJson<T>(jsonStr);
            }
            catch (Exception e)
            {
                // MessagePack errors are logged and swallowed, so callers get default(T) instead
                // of an exception; the JSON branch above has no such catch.
                UIHelper.Log("---------------DeserializeObject (2 param): throw Ex: " + e.Message, false);
            }

        }

        return default(T);
    }
    public static JSONObject DeserializeObject(byte[] payLoadBytes)
    {
        try
        {
            var deserializedMessage = Unpacking.UnpackObject(new MemoryStream(payLoadBytes));
            UIHelper.Log("--Payload: " + deserializedMessage.ToString(), false);
            string jsonStr = deserializedMessage.ToString();
            return new JSONObject(jsonStr);
        }
        catch (Exception e)
        {
            UIHelper.Log("---------------DeserializeObject (1 param): throw Ex: " + e.Message, false);
        }
        // Null tells the caller that unpacking or parsing failed.
        return null;
    }

    public static MemoryStream SerializeObject<T>(T obj)
    {
        return SerializeObject(UnityEngine.JsonUtility.ToJson(obj));
    }

    public static MemoryStream SerializeObject(string message)
    {
        // The stream is returned positioned after the packed data, so a reader must rewind it
        // before reading.
        MemoryStream stream = new MemoryStream();
        MessagePackSerializer<string> serializer = MessagePackSerializer.Get<string>();
        serializer.Pack(stream, message);
        return stream;
    }

}
