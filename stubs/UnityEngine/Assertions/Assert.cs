// Stand-in for the engine (UnityEngine.Assertions): the namespace the scripts import; nothing in it is called.
namespace UnityEngine.Assertions
{
    public static class Assert { }
}
