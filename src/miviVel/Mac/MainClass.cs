/*
 * Initializes AppKit, then runs the application's main loop with the given arguments.
 */
using AppKit;

namespace miviVel.Mac
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
