// Stand-in for the Lumos analytics plugin: an event is printed instead of sent.
using System;

public static class Lumos {
    public static void Event(string name) { Console.WriteLine("Lumos event: " + name); }
}
