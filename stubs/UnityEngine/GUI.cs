namespace UnityEngine { public static partial class GUI { internal static void BeginFrame() { } internal static void EndFrame() { } } }
