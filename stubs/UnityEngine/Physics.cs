namespace UnityEngine { public static partial class Physics { internal static void Simulate(float dt) { } } }
