// Stand-in for the program the updater starts (articleore.exe): it only says that it started.
using System;

class Articleore
{
    static void Main()
    {
        Console.WriteLine("articleore started");
    }
}
