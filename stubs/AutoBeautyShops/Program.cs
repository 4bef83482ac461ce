// Plain stand-in for the main program AutoBeautyShops.exe, which Update.exe starts when it is done.
using System;

namespace AutoBeautyShops
{
    static class Program
    {
        static void Main()
        {
            Console.WriteLine("AutoBeautyShops.exe started");
        }
    }
}
