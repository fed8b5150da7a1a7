/*
 * JSON object builder whose Add overloads forward to JSONObject.AddField and whose ToStream prints
 * the object to JSON text and packs that text as one MessagePack string.
 */
using System;
using System.IO;
using MsgPack;
using Engine;
using MsgPack.Serialization;

public class ZenDictionary : JSONObject
{

    public ZenDictionary() : base(Type.OBJECT)
    { }

    public MemoryStream ToStream()
    {
        return ZenMessagePack.SerializeObject(this.Print(false));
    }

    public void Add(string key, string value)
    {
        this.AddField(key, value);
    }

    public void Add(string key, int value)
    {
        this.AddField(key, value);
    }

    public void Add(string key, long value)
    {
        this.AddField(key, value);
    }

    public void Add(string key, double value)
    {
        // Doubles are narrowed to float, keeping about seven significant digits: 0.1234567891 is
        // stored as roughly 0.1234568.
        this.Add(key, (float)value);
    }

    public void Add(string key, float value)
    {
        this.AddField(key, value);
    }

    public void Add(string key, bool value)
    {
        this.AddField(key, value);
    }

    public void Add(string key, int[] value)
    {
        // The int array becomes a nested JSON array added under the key; a null array throws in
        // the foreach.
        JSONObject arr = new JSONObject(Type.ARRAY);
        foreach (int i in value)
        {
            arr.Add(i);
        }
        this.AddField(key, arr);
    }
}
