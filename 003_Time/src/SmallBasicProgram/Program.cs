/*
 * Entry point that hands control straight to _SmallBasicProgram._Main.
 */
namespace SmallBasicProgram
{
    class Program
    {
        static void Main()
        {
            _SmallBasicProgram._Main();
        }
    }
}
