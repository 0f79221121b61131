/*
 * Checks OEStub three ways: connected to an in-process host started by
 * ObjectEditorUI.Program.Serve, used before Init, and given a malformed address for Init.
 */
using System.Net;
using System.Net.Sockets;
using ObjectEditorRemoteStub;
using Xunit;

public class OEStubTests
{
    [Fact]
    public void ForwardsToHost()
    {
        // Binding port 0 lets the OS pick a free port; stopping the listener frees it so Serve can
        // bind it.
        var l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        ObjectEditorUI.Program.Serve(port);
        var stub = new OEStub();
        string error = "";
        Assert.True(stub.Init("tcp://localhost:" + port + "/RemoteHost", ref error));
        Assert.Equal("Ship_1", stub.SelectObject("Ships"));
        Assert.Equal("Ship_1,Ship_2", stub.GetObjectsNameInAggregate("Ships"));
        Assert.Equal(1, stub.AddProperty("Ship_2", "weapon", "mine"));
        Assert.Equal(1, stub.ModProperty("Ship_2", "hp", "90"));
        Assert.Equal("90", stub.GetProperty("Ship_2", "hp"));
        // This search finds Ship_2 only because of the AddProperty above; the later RemProperty
        // makes the weapon count 0.
        Assert.Equal("Ship_2", stub.SearchObject("Ships", "weapon", "mine"));
        Assert.Equal(1, stub.RemProperty("Ship_2", "weapon"));
        Assert.Equal(0, stub.GetPropertyCount("Ship_2", "weapon"));
        // An unknown object yields 0 rather than an exception.
        Assert.Equal(0, stub.ModProperty("Nope", "hp", "1"));
    }

    [Fact]
    public void FallbacksBeforeInit()
    {
        var stub = new OEStub();
        // Before Init succeeds, each call returns a fallback value.
        Assert.Equal("0", stub.SelectObject("Ships"));
        Assert.Equal("", stub.GetProperty("Ship_1", "hp"));
        Assert.Equal(0, stub.AddProperty("Ship_1", "hp", "1"));
        Assert.False(stub.SetNotifyMode(true));
    }

    [Fact]
    public void InitWithMalformedUriFails()
    {
        string error = "";
        Assert.False(new OEStub().Init("not a uri", ref error));
        Assert.NotEqual("", error);
    }
}
