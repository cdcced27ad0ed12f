// Stand-in for the handset's vibrator, which is a device: it prints how long it would vibrate.
using System;

namespace PocketCallBouncer
{
    public static class Vibrator
    {
        public static void Vibrate(int milliseconds)
        {
            Console.WriteLine("Vibrate: " + milliseconds + " ms");
        }
    }
}
