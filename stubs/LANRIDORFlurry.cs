// Stand-in for LANRIDORFlurry, the game's analytics plug-in: each event is written to the console, nothing is sent.
using System;

public class LANRIDORFlurry
{
    public static readonly LANRIDORFlurry Instance = new LANRIDORFlurry();

    public void pSetEventNameKeyVal(string eventName, string key, string value) => Console.WriteLine("[analytics] " + eventName + key + ", " + value);
    public void pSetEventKeyVal(string eventName, string value) => Console.WriteLine("[analytics] " + eventName + value);
}
