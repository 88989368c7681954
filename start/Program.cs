// The program's start: it does Unity's part for the game's one scene (see ../shared/DESIGN.md, "The start").
using System;

namespace Start
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.Error.WriteLine("The scene is not built yet: the start comes with its own issue.");
            return 1;
        }
    }
}
