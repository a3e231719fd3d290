using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;

using CartStatusStandIn;
using DALVELIA.iCart.Proxies;
using Xunit;

public class CommunicationTests : IDisposable
{
    private readonly CartStatusService service = new CartStatusService();
    private readonly ServiceHost host;
    private readonly string url;
    private readonly string configFile = Path.GetTempFileName();

    public CommunicationTests()
    {
        int port = FreePort();
        url = "http://localhost:" + port + "/CartStatusService";
        host = CartStatusService.Open(service, url);
        File.WriteAllText(configFile, File.ReadAllText("client.config").Replace("PORT", port.ToString()));
    }

    public void Dispose()
    {
        host.Close();
        File.Delete(configFile);
    }

    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void SendGUIData_gives_false_for_a_short_line()
    {
        ICommunications communication = new Communication("CartStatus", url, configFile);

        Assert.False(communication.SendGUIData("SN123,host1,Lab"));
        Assert.Empty(service.Records);
    }
}
