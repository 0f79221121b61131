// Runs OEStub against the Object Editor host (or its stand-in in stubs/ObjectEditorUI): Example.exe [port]
using System;
using ObjectEditorRemoteStub;

class Program
{
    static void Main(string[] args)
    {
        var stub = new OEStub();
        // Runs before Init, so it prints what SelectObject gives while no host is connected yet.
        Console.WriteLine("before Init, SelectObject: " + stub.SelectObject("Ships"));
        // Port 8085 and the path RemoteHost match ObjectUri and the default port in
        // ObjectEditorUI.Program; error starts empty and Init can fill it through ref.
        string uri = "tcp://localhost:" + (args.Length > 0 ? args[0] : "8085") + "/RemoteHost", error = "";
        // A false Init prints error and ends the run, so none of the later calls runs without a
        // connection.
        if (!stub.Init(uri, ref error)) { Console.WriteLine("Init failed: " + error); return; }
        Console.WriteLine("project: " + stub.GetProjectPath());
        Console.WriteLine("selected: " + stub.SelectObject("Ships") + " in " + stub.GetCurrentAggregate());
        Console.WriteLine("objects: " + stub.GetObjectsNameInAggregate("Ships"));
        Console.WriteLine("add weapon: " + stub.AddProperty("Ship_2", "weapon", "torpedo"));
        Console.WriteLine("mod hp: " + stub.ModProperty("Ship_2", "hp", "90"));
        Console.WriteLine("hp: " + stub.GetProperty("Ship_2", "hp"));
        // C# evaluates the concatenation left to right, so the second weapon value is added before
        // the count and the value list are read.
        Console.WriteLine("weapons: " + stub.AddProperty("Ship_2", "weapon", "mine") + " -> " + stub.GetPropertyCount("Ship_2", "weapon") + ": " + stub.GetProperty("Ship_2", "weapon"));
        Console.WriteLine("confirm: " + stub.ConfirmModify("Ship_2"));
        Console.WriteLine("with torpedo: " + stub.SearchObject("Ships", "weapon", "torpedo"));
        // Likewise the removal runs before the count is read.
        Console.WriteLine("remove weapon: " + stub.RemProperty("Ship_2", "weapon") + ", count now " + stub.GetPropertyCount("Ship_2", "weapon"));
        Console.WriteLine("with hp 100: " + stub.SearchObject("Ships", "hp", "100"));
    }
}
