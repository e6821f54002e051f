// Stand-in for the engine (UnityEngine.Serialization): the namespace the scripts import; nothing in it is used.
namespace UnityEngine.Serialization
{
    public sealed class FormerlySerializedAsAttribute : System.Attribute { }
}
