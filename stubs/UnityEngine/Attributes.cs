// Stand-in for the Unity engine: inspector attributes the scripts carry.
using System;

namespace UnityEngine
{
    // Not limited to fields: the scripts also put it on classes (RootWorldChat, EmoticonData).
    public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}
