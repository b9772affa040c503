// Stand-ins for the script host's on-screen notifications and its math types (ScriptHookVDotNet
// v3): a notification is printed on the console.
using System;

namespace GTA.UI
{
    public static class Notification
    {
        public static void Show(string message)
        {
            Console.WriteLine("Notification: " + message);
        }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;
    }
}
