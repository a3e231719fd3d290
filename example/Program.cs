using System;

using DALVELIA.iCart.Proxies;

namespace Example
{
    /// <summary>
    /// Usage: Example.exe URL test | gui LINE | event LINE | xml. An empty URL takes the address of
    /// this program's own config file, which is also the config file handed to Communication.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            string config = AppDomain.CurrentDomain.SetupInformation.ConfigurationFile;
            Communication communication = new Communication("BasicHttpBinding_ICartStatusService", args[0], config, true);

            switch (args[1])
            {
                case "test":
                    Console.WriteLine(communication.TestWebService());
                    break;
                case "gui":
                    Console.WriteLine(communication.SendGUIData(args[2]));
                    break;
                case "event":
                    Console.WriteLine(communication.SendEventData(args[2]));
                    break;
                case "xml":
                    communication.sendXMLData();
                    break;
            }
        }
    }
}
