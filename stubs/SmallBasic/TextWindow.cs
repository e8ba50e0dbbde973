// Stands in for Microsoft.SmallBasic.Library.TextWindow (Small Basic runtime, not served by any registry):
// the text window is the console; it becomes visible with the first text written to it.
using System;

namespace Microsoft.SmallBasic.Library
{
    public static class TextWindow
    {
        private static bool visible;

        public static void Write(Primitive data)
        {
            visible = true;
            Console.Write(data);
        }

        // Waits for a key when the window is visible; redirected input gives one character, or none at its end.
        public static void PauseIfVisible()
        {
            if (!visible)
                return;
            Console.Out.Flush();
            if (Console.IsInputRedirected)
                Console.In.Read();
            else
                Console.ReadKey(true);
        }
    }
}
