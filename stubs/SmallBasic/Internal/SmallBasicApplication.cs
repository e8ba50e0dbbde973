// Stands in for Microsoft.SmallBasic.Library.Internal.SmallBasicApplication (Small Basic runtime, not served
// by any registry): the start and end of a program run on the console.
using System;

namespace Microsoft.SmallBasic.Library.Internal
{
    public static class SmallBasicApplication
    {
        // The console needs no setting up before a program runs.
        public static void BeginProgram()
        {
        }

        public static void EndProgram()
        {
            Console.Out.Flush();
        }
    }
}
