// Stand-in for the Object Editor host program: serves ObjectEditorUI.RemoteHost over .NET Remoting
// (TCP on loopback) from a small in-memory editor, so that 002's OEStub has a host to talk to.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;

namespace ObjectEditorUI
{
    public class RemoteHost : MarshalByRefObject
    {
        // aggregate -> object names; object -> property -> values
        Dictionary<string, List<string>> aggregates = new Dictionary<string, List<string>>();
        Dictionary<string, Dictionary<string, List<string>>> objects = new Dictionary<string, Dictionary<string, List<string>>>();
        string currentAggregate = "", currentNode = "", projectPath = Environment.CurrentDirectory;
        bool notify;

        public RemoteHost()
        {
            Seed("Ships", "Ship_1", "hp", "100");
            Seed("Ships", "Ship_1", "weapon", "cannon");
            Seed("Ships", "Ship_2", "hp", "80");
            Seed("Turrets", "Turret_1", "hp", "50");
        }

        void Seed(string aggregate, string obj, string property, string value)
        {
            if (!aggregates.ContainsKey(aggregate)) aggregates[aggregate] = new List<string>();
            if (!objects.ContainsKey(obj)) { aggregates[aggregate].Add(obj); objects[obj] = new Dictionary<string, List<string>>(); }
            AddProperty(obj, property, value);
        }

        // the well-known Singleton lives as long as the host
        public override object InitializeLifetimeService() { return null; }

        Dictionary<string, List<string>> Props(string obj)
        {
            Dictionary<string, List<string>> p;
            return objects.TryGetValue(obj ?? "", out p) ? p : null;
        }

        List<string> Values(string obj, string property)
        {
            var p = Props(obj);
            List<string> v;
            return p != null && p.TryGetValue(property ?? "", out v) ? v : null;
        }

        List<string> Names(string aggregate)
        {
            List<string> n;
            return aggregates.TryGetValue(aggregate ?? "", out n) ? n : new List<string>();
        }

        // the user's pick: each call selects the next object of the aggregate
        public string SelectObject(string str_aggregate)
        {
            var names = Names(str_aggregate);
            if (names.Count == 0) return "";
            currentAggregate = str_aggregate;
            currentNode = names[(names.IndexOf(currentNode) + 1) % names.Count];
            return currentNode;
        }

        public string GetObjectsNameInAggregate(string str_aggregate)
        {
            return string.Join(",", Names(str_aggregate));
        }

        public int GetPropertyCount(string str_object, string str_property)
        {
            var v = Values(str_object, str_property);
            return v == null ? 0 : v.Count;
        }

        // the values of the property, divided by ','
        public string GetProperty(string str_object, string str_property)
        {
            var v = Values(str_object, str_property);
            return v == null ? "" : string.Join(",", v);
        }

        // adds one more value to the property (creating it)
        public int AddProperty(string str_object, string str_property, string strValue)
        {
            var p = Props(str_object);
            if (p == null || string.IsNullOrEmpty(str_property)) return 0;
            if (!p.ContainsKey(str_property)) p[str_property] = new List<string>();
            p[str_property].Add(strValue);
            return 1;
        }

        public int ModProperty(string str_object, string str_property, string strValue)
        {
            var v = Values(str_object, str_property);
            if (v == null) return 0;
            v.Clear();
            v.Add(strValue);
            return 1;
        }

        public int RemProperty(string str_object, string str_property)
        {
            var p = Props(str_object);
            return p != null && p.Remove(str_property ?? "") ? 1 : 0;
        }

        public int ConfirmModify(string str_object)
        {
            return Props(str_object) == null ? 0 : 1;
        }

        // returns the previous mode
        public bool SetNotifyMode(bool bNotify)
        {
            bool old = notify;
            notify = bNotify;
            return old;
        }

        // 0: the property exists and is now the one being edited; 1: fail
        public int EditComplex(string str_object, string str_property)
        {
            if (Values(str_object, str_property) == null) return 1;
            currentNode = str_object;
            return 0;
        }

        // objects of the aggregate whose property str_condition holds str_value
        public string SearchObject(string str_aggregate, string str_condition, string str_value)
        {
            return string.Join(",", Names(str_aggregate).Where(o => (Values(o, str_condition) ?? new List<string>()).Contains(str_value)));
        }

        public string GetProjectPath() { return projectPath; }

        public string GetCurrentAggregate() { return currentAggregate; }

        public string GetCurrentNode() { return currentNode; }
    }

    public static class Program
    {
        public const string ObjectUri = "RemoteHost";

        public static void Serve(int port)
        {
            var props = new Hashtable { { "port", port }, { "bindTo", "127.0.0.1" } };
            ChannelServices.RegisterChannel(new TcpChannel(props, null, null), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteHost), ObjectUri, WellKnownObjectMode.Singleton);
        }

        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8085;
            Serve(port);
            Console.WriteLine("Object Editor stand-in serving tcp://localhost:" + port + "/" + ObjectUri);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
