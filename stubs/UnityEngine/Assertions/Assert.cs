// Stand-in for the engine (UnityEngine.Assertions): the namespace the scripts import, with a tiny Assert.
using System;

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsTrue(bool condition, string message = null) { if (!condition) throw new Exception("Assertion failed: " + message); }
    }
}
