// Stand-in for the iCart web service, which can't be had here: it keeps in memory what it
// receives, prints a line per record and answers that each update succeeded.
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading;

using DALVELIA.iCart.Contracts.DTO;

namespace CartStatusStandIn
{
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public class CartStatusService : ICartStatusService
    {
        /// <summary>
        /// The records received, in the order received.
        /// </summary>
        public readonly List<object> Records = new List<object>();

        public CartStatusResult UpdateCartStatus(CartStatus cartStatus)
        {
            return Keep(cartStatus, "CartStatus " + cartStatus.Id + " battery " + cartStatus.BatteryLevel + " usage " + cartStatus.UsageCounter);
        }

        public CartStatusResult UpdateBatteryGUIData(BatteryGUIData batteryGUIData)
        {
            return Keep(batteryGUIData, "GUI data " + batteryGUIData.SerialNumber + " " + batteryGUIData.CartName + " capacity " + batteryGUIData.Capacity);
        }

        public CartStatusResult UpdateBatteryEventData(BatteryEventData batteryEventData)
        {
            return Keep(batteryEventData, "Event " + batteryEventData.SerialNumber + " " + batteryEventData.Type + " at " + batteryEventData.TimeStamp);
        }

        public CartStatusResult TestService()
        {
            return new CartStatusResult { IsSuccessful = true, Messsage = "Cart status service is running with " + Records.Count + " records" };
        }

        private CartStatusResult Keep(object record, string line)
        {
            Records.Add(record);
            Console.WriteLine(line);
            return new CartStatusResult { IsSuccessful = true };
        }

        public static ServiceHost Open(CartStatusService service, string url)
        {
            ServiceHost host = new ServiceHost(service, new Uri(url));
            host.AddServiceEndpoint(typeof(ICartStatusService), new BasicHttpBinding(), string.Empty);
            host.Open();
            return host;
        }

        public static void Main(string[] args)
        {
            string url = args.Length > 0 ? args[0] : "http://localhost:8733/CartStatusService";
            Open(new CartStatusService(), url);
            Console.WriteLine("Serving " + url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
