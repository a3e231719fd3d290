/*
 * Tests Communication end to end over HTTP. xUnit builds a new instance for each test, so each
 * test gets its own CartStatusService host on a free localhost port and its own copy of
 * client.config pointed at that port. Assertions check what arrived in the service's Records list.
 * Dispose closes the host and deletes the config copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;

using CartStatusStandIn;
using DALVELIA.iCart.Contracts.DTO;
using DALVELIA.iCart.Proxies;
using Xunit;

/// <summary>
/// Each test hosts the stand-in service on a free localhost port, with client.config pointed at it.
/// </summary>
public class CommunicationTests : IDisposable
{
    /// <summary>
    /// 28 fields, one per BatteryGUIData property in order.
    /// </summary>
    private const string GuiLine = "SN123,host1,Lab,bob,B2,3.12,FW1,LiFePO4,Cart7,12/01/2026,50%,3.5,1F,0A,2:30,120.5,87%,12.1,1.5,13.2,2.1,25,26,27,3,12.5%,40%,127.0.0.1";
    /// <summary>
    /// 22 fields, one more than BatteryEventData's 21 properties, because the date and time are
    /// separate fields that fill the single TimeStamp.
    /// </summary>
    private const string EventLine = "SN123,host1,Lab,bob,B2,3.12,FW1,LiFePO4,Cart7,2026-12-01,10:00:00,Discharge,OK,87%,2:30,12.1,1.5,13.2,2.1,25,26,27";

    private readonly CartStatusService service = new CartStatusService();
    private readonly ServiceHost host;
    private readonly string url;
    private readonly string configFile = Path.GetTempFileName();

    public CommunicationTests()
    {
        int port = FreePort();
        url = "http://localhost:" + port + "/CartStatusService";
        host = CartStatusService.Open(service, url);
        // client.config is read from the working directory and must contain the text PORT where
        // the port goes. The patched copy gives the config address of this test's host.
        File.WriteAllText(configFile, File.ReadAllText("client.config").Replace("PORT", port.ToString()));
    }

    public void Dispose()
    {
        host.Close();
        File.Delete(configFile);
    }

    /// <summary>
    /// Listening on port 0 lets the system pick an unused port. Stopping the listener releases the
    /// port, so the caller can bind it, or can count on nothing listening there.
    /// </summary>
    private static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    [Fact]
    public void TestWebService_returns_the_services_message()
    {
        Communication communication = new Communication("CartStatus", url, configFile);

        // TestService adds nothing to Records, so the direct call and the remote call both report
        // the same record count.
        Assert.Equal(service.TestService().Messsage, communication.TestWebService());
    }

    [Fact]
    public void An_unreachable_service_or_unknown_endpoint_gives_an_error_text_and_false()
    {
        // One client targets a port with no listener. The other names an endpoint that the config
        // file lacks. Both must give error text or false instead of throwing.
        Communication unreachable = new Communication("CartStatus", "http://localhost:" + FreePort() + "/CartStatusService", configFile);
        Communication unknown = new Communication("NoSuchEndpoint", url, configFile);

        Assert.StartsWith("Error", unreachable.TestWebService());
        Assert.False(unreachable.SendGUIData(GuiLine));
        Assert.False(unreachable.SendEventData(EventLine));
        Assert.StartsWith("Error", unknown.TestWebService());
        Assert.False(unknown.SendGUIData(GuiLine));
        Assert.Empty(service.Records);
    }

    [Fact]
    public void SendGUIData_sends_the_converted_line()
    {
        ICommunications communication = new Communication("CartStatus", url, configFile);

        Assert.True(communication.SendGUIData(GuiLine));
        // Assert.Single fails unless exactly one record arrived, and returns it for the field
        // checks.
        BatteryGUIData record = (BatteryGUIData)Assert.Single(service.Records);
        Assert.Equal("Cart7", record.CartName);
        Assert.Equal(31, record.StatusByte1);
        Assert.Equal(10, record.StatusByte2);
        Assert.Equal(87, record.Capacity);
        Assert.Equal(12.5, record.BatteryWare);
        Assert.Equal("127.0.0.1", record.IPAddress);
    }

    [Fact]
    public void SendEventData_sends_the_converted_line()
    {
        ICommunications communication = new Communication("CartStatus", url, configFile);

        Assert.True(communication.SendEventData(EventLine));
        BatteryEventData record = (BatteryEventData)Assert.Single(service.Records);
        Assert.Equal("Discharge", record.Type);
        Assert.Equal(87, record.Charge);
        Assert.Equal(27, record.Temp3);
        Assert.Equal(new DateTime(2026, 12, 1, 10, 0, 0), record.TimeStamp);
    }

    [Fact]
    public void An_empty_url_takes_the_config_files_address()
    {
        // With an empty url, the client uses the address in the patched config, which points at
        // this host.
        ICommunications communication = new Communication("CartStatus", "", configFile);

        Assert.True(communication.SendGUIData(GuiLine));
        Assert.True(communication.SendEventData(EventLine));
        Assert.Equal(2, service.Records.Count);
    }

    [Fact]
    public async Task sendXMLData_sends_updates_until_x_is_pressed()
    {
        string example = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe");
        // script runs the command under a pseudo-terminal. -f flushes each output line at once so
        // the prompts reach the redirected stdout, -e passes on the child's exit code, and the
        // transcript is discarded to /dev/null.
        ProcessStartInfo start = new ProcessStartInfo("script", "-qfec \"mono " + example + " " + url + " xml\" /dev/null");
        start.UseShellExecute = false;
        start.RedirectStandardInput = true;
        start.RedirectStandardOutput = true;
        start.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

        using (Process process = Process.Start(start))
        {
            // For each key, read lines until the prompt appears, then type the key: "a" to go on,
            // and "x" to end the run.
            foreach (string key in new[] { "a", "x" })
            {
                string line;
                do
                {
                    Task<string> read = process.StandardOutput.ReadLineAsync();
                    // WhenAny returns the read only if it finished within 30 seconds, so a missing
                    // prompt fails the test instead of hanging it. A null line means the output
                    // ended before the prompt.
                    Assert.Same(read, await Task.WhenAny(read, Task.Delay(30000)));
                    line = await read;
                    Assert.NotNull(line);
                } while (!line.Contains("press any key"));
                process.StandardInput.Write(key);
                process.StandardInput.Flush();
            }
            Assert.True(process.WaitForExit(30000));
        }

        CartStatus[] updates = service.Records.Cast<CartStatus>().ToArray();
        // Two prompts answered give two CartStatus updates: BatteryLevel and UsageCounter count 1
        // then 2, and Id stays 1.
        Assert.Equal(new[] { 1, 2 }, updates.Select(update => update.BatteryLevel));
        Assert.Equal(new[] { 1, 2 }, updates.Select(update => update.UsageCounter));
        Assert.All(updates, update => Assert.Equal(1, update.Id));
    }

    [Fact]
    public void Short_lines_give_false()
    {
        ICommunications communication = new Communication("CartStatus", url, configFile);

        // A GUI line cut to 26 of its 28 fields, and an event line cut to 15 of its 22, return
        // false and send nothing.
        Assert.False(communication.SendGUIData(string.Join(",", GuiLine.Split(',').Take(26))));
        Assert.False(communication.SendEventData(string.Join(",", EventLine.Split(',').Take(15))));
        Assert.Empty(service.Records);
    }

    [Fact]
    public void Debug_logging_writes_to_Filename_until_a_three_argument_constructor_turns_it_off()
    {
        string log = Path.GetTempFileName();
        // Filename is static, so it applies to every Communication in the process.
        CustomClientLogger.Filename = log;
        try
        {
            Communication debug = new Communication("CartStatus", url, configFile, true);
            Assert.True(debug.SendGUIData(GuiLine));
            string[] logged = File.ReadAllLines(log);
            Assert.NotEmpty(logged);

            // Building this client also turns off logging for the earlier debug client, so the
            // second send leaves the log unchanged.
            new Communication("CartStatus", url, configFile);
            Assert.True(debug.SendGUIData(GuiLine));
            Assert.Equal(logged, File.ReadAllLines(log));
        }
        finally
        {
            File.Delete(log);
        }
    }
}
