// Stand-in for the Unity engine: Application and WWW (what would leave the game is printed)
using System;

namespace UnityEngine
{
    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void CaptureScreenshot(string filename, int superSize)
        {
            Console.WriteLine("CaptureScreenshot: " + filename + " (supersize " + superSize + ")");
        }
    }

    public class WWW
    {
        // Escapes as a form encoder does: spaces become '+'.
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }
}
