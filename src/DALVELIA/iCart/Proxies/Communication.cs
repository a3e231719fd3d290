/*
 * Sends battery readings, which arrive as comma-separated text lines, to the cart status web
 * service, and can check that the service answers. The public string methods parse a line into a
 * BatteryGUIData or BatteryEventData object. A private overload of the same name then opens a
 * channel from CustomClientChannel, calls the matching ICartStatusService operation, and closes or
 * aborts the channel. A null from parsing makes the send return false without any network call.
 * Each call builds and disposes of its own channel, so an instance keeps only its constructor
 * settings, while logging goes through the static CustomClientLogger whose flag the constructors
 * set for the whole process.
 */
using System;
using System.ServiceModel;
using DALVELIA.iCart.Contracts.DTO;



namespace DALVELIA.iCart.Proxies
{
    public class Communication : ICommunications
    {
        /// <summary>
        /// Used as field index 25, where the battery wear value is read; a GUI line still needs 27
        /// fields in total before any field is read.
        /// </summary>
        private const int MaxGUIElements = 25; // with rev 3.12
        /// <summary>
        /// Besides indexing the charge field of an event line, this value also indexes the second
        /// status field (index 13) of a GUI line.
        /// </summary>
        private const int MaxEventElements = 13;

        /// <summary>
        /// When empty, the GUI and test paths build the channel without a URL, so the endpoint
        /// comes from the config file instead.
        /// </summary>
        private string serviceURL = string.Empty;
        private string serviceName = string.Empty;
        private string configFile = string.Empty;
        private bool bDebug = false;

        /// <summary>
        /// Kept private so that every instance is created with a service name, URL and config path.
        /// </summary>
        private Communication() { }

        public Communication(string service, string url, string config, bool debug)
        {
            serviceURL = url;
            serviceName = service;
            configFile = config;
            this.bDebug = debug;

            // SetLogFlag is static, so the most recently constructed instance decides whether any
            // instance logs.
            CustomClientLogger.SetLogFlag = debug;
        }

        public Communication(string service, string url, string config)
        {
            serviceURL = url;
            serviceName = service;
            configFile = config;
            this.bDebug = false;

            // This overload turns logging off for the whole process, even if an earlier instance
            // turned it on.
            CustomClientLogger.SetLogFlag = false;
        }

        #region ICommunications Members

        /// <summary>
        /// Returns false when the line has fewer than 27 fields or the service call fails; a status
        /// field that is not hex throws while parsing, before any channel exists.
        /// </summary>
        public bool SendGUIData(string GUIData)
        {

            return SendGUIData(ConvertStringToGUI(GUIData));
        }

        /// <summary>
        /// Returns false for lines with fewer than 22 fields or for a caught failure of the call;
        /// errors while creating the factory or channel are not caught on this path and reach the
        /// caller.
        /// </summary>
        public bool SendEventData(string eventData)
        {

            
            return SendEventData(ConvertStringtoEvent(eventData));
        }
      
        /// <summary>
        /// Returns the service's message text, or an error string built from the exception text.
        /// </summary>
        public string TestWebService()
        {
            return TestForService();
        }
        #endregion

        /// <summary>
        /// Channel creation and the call sit in separate try blocks so the finally, which reads
        /// factory.State, runs only once factory has been assigned; a failure during creation
        /// returns at once.
        /// </summary>
        private string TestForService()
        {
            CustomClientChannel<ICartStatusService> factory;
            ICartStatusService service;
            string message = string.Empty;

            try
            {
                if (serviceURL != string.Empty)
                {
                    factory = new CustomClientChannel<ICartStatusService>(serviceName, configFile, serviceURL);
                }
                else
                {
                    factory = new CustomClientChannel<ICartStatusService>(serviceName, configFile);
                }

                service = factory.CreateChannel();
            }
            catch(Exception ex)
            {
                CustomClientLogger.WriteLog("Error in service " + ex.ToString());

                return "Error in Channel creation " + ex.ToString();
            }

            try
            {
                // On success the factory is closed here, so the finally then sees Closed and does
                // not close it again.
                var result = service.TestService();
                factory.Close();
                CustomClientLogger.WriteLog("Message Returned: " + result.Messsage);

                return result.Messsage;
            }
            catch (Exception ex)
            {
                CustomClientLogger.WriteLog("Error in service " + ex.ToString());
                // The exception text is kept so the return after the finally can prefix it with
                // "Error: ".
                message = ex.ToString();
            }
            finally
            {
                CustomClientLogger.WriteLog("Finally Close service request " + factory.State.ToString());

                // Closing a faulted channel throws, so a faulted factory is aborted instead.
                // Skipping Closed avoids a second close after the success path.
                if ((factory.State.ToString() != "Faulted") && (factory.State.ToString() != "Closed"))
                    factory.Close();
                else if (factory.State.ToString() == "Faulted")
                    factory.Abort();
            }


            return "Error: " + message;
        }

        /// <summary>
        /// Follows the same channel pattern as TestForService, but returns the service's
        /// IsSuccessful flag, and false after any caught error.
        /// </summary>
        private bool SendGUIData(BatteryGUIData batteryGUIData)
        {
            if (batteryGUIData == null)
                return false;

            CustomClientChannel<ICartStatusService> factory;
            ICartStatusService service;

            try
            {
                // A non-empty URL takes the place of the address in the config file.
                if (serviceURL != string.Empty)
                {
                    CustomClientLogger.WriteLog("Using new Constructor with URL :" + serviceURL);
                    factory = new CustomClientChannel<ICartStatusService>(serviceName, configFile, serviceURL);
                }
                else
                {
                    CustomClientLogger.WriteLog("Using old constructor url is in config file");
                    factory = new CustomClientChannel<ICartStatusService>(serviceName, configFile);
                }

                service = factory.CreateChannel();
            }
            catch (Exception ex)
            {
                CustomClientLogger.WriteLog("Error in service " + ex.ToString());

                return false;
            }

            try
            {

                var result = service.UpdateBatteryGUIData(batteryGUIData);
                bool isSuccessful = result.IsSuccessful;
                
               
                // If Close throws, the catch logs it and the method returns false, even when the
                // service reported success.
                factory.Close();

                return isSuccessful;
            }
            catch(Exception ex)
            {
                CustomClientLogger.WriteLog("Error in service " + ex.ToString());
               
            }
            finally
            {
                CustomClientLogger.WriteLog("Finally Close service request " + factory.State.ToString());

                if ((factory.State.ToString() != "Faulted") && (factory.State.ToString() != "Closed"))
                    factory.Close();
                else if (factory.State.ToString() == "Faulted")
                    factory.Abort();
            }

                  
            // Reached only after an exception from the call or from the close was caught and
            // logged.
            return false;
        }

        private bool SendEventData(BatteryEventData batteryEventData)
        {
            if (batteryEventData == null)
                return false;

            CustomClientChannel<ICartStatusService> factory;
            ICartStatusService service;

            // Unlike the GUI path, serviceURL is passed even when empty, and exceptions from
            // creating the factory or channel are not caught here.
            factory = new CustomClientChannel<ICartStatusService>(serviceName, configFile, serviceURL);
            service = factory.CreateChannel();

            try
            {
                var result = service.UpdateBatteryEventData(batteryEventData);
                bool isSuccessful = result.IsSuccessful;
                factory.Close();

                return isSuccessful;
            }
            catch(Exception exData)
            {
                CustomClientLogger.WriteLog("Error in service " + exData.ToString());
            }
             finally
            {
                // Only a Faulted state is excluded here, so Close is attempted again after a
                // successful close. A faulted factory is aborted.
                if (factory.State.ToString() != "Faulted")
                    factory.Close();
                else
                    factory.Abort();
            }
            return false;
        }

        /// <summary>
        /// Maps the fields by position onto BatteryGUIData: an unreadable number becomes 0 and an
        /// unreadable service date becomes the current time, but both status fields must parse as
        /// hex. Because the line is split on commas, a comma inside a field shifts every later
        /// field by one.
        /// </summary>
        private BatteryGUIData ConvertStringToGUI(String guiString)
        {

            double iVal = 0;
            int iVal2 = 0;
            DateTime t = DateTime.Now;
            BatteryGUIData batteryGUIData = new BatteryGUIData();

            // A null line throws here; an empty line splits into one empty field and so yields
            // null.
            String[] sarray = guiString.Split(',');


            // Fields 0 to 26 are read, so shorter lines give null, and SendGUIData then reports
            // false without opening a channel.
            if (sarray.Length >= 27) // with Revision 3.12 testconductor
            {
                batteryGUIData.SerialNumber = sarray[0];
                batteryGUIData.HostName = sarray[1];
                batteryGUIData.Location = sarray[2];
                batteryGUIData.UserName = sarray[3];
                batteryGUIData.BoardVersion = sarray[4];
                batteryGUIData.GUIRevision = sarray[5];
                batteryGUIData.FirmwareRevision = sarray[6];
                batteryGUIData.BatteryType = sarray[7];
                batteryGUIData.CartName = sarray[8];


                if (DateTime.TryParse(sarray[9], out t))
                    batteryGUIData.ServiceDate = t;
                else
                    batteryGUIData.ServiceDate = DateTime.Now;

                batteryGUIData.MainCycle = sarray[10];     // %
                if (Double.TryParse(sarray[11], out iVal))
                    batteryGUIData.Duration = iVal;  // Time
                else 
                     batteryGUIData.Duration = 0;  // Time

                // AllowHexSpecifier reads digits such as "1A" as 26 but rejects a "0x" prefix; an
                // invalid or empty field throws FormatException out of the whole send.
                batteryGUIData.StatusByte1 = Int32.Parse(sarray[12], System.Globalization.NumberStyles.AllowHexSpecifier); // Battery Status1
                batteryGUIData.StatusByte2 = Int32.Parse(sarray[MaxEventElements], System.Globalization.NumberStyles.AllowHexSpecifier);  // Battery Status2

                batteryGUIData.TimeRemaining = sarray[14];
                if (Double.TryParse(sarray[15], out iVal))
                    batteryGUIData.Watts = iVal;   // Watts
                else
                    batteryGUIData.Watts = 0;   // Watts

                // A percent sign is removed first, so "87.5%" reads as 87.5.
                if (Double.TryParse(sarray[16].Replace("%", ""), out iVal))
                    batteryGUIData.Capacity = iVal; // %
                else
                    batteryGUIData.Capacity = 0; // %

                if (Double.TryParse(sarray[17], out iVal))
                    batteryGUIData.LoadVoltage = iVal;  // Load Volts
                else
                    batteryGUIData.LoadVoltage = 0;  // Load Volts

                if (Double.TryParse(sarray[18], out iVal))
                    batteryGUIData.LoadCurrent = iVal; // Load Current
                else
                    batteryGUIData.LoadCurrent = 0; // Load Current

                if (Double.TryParse(sarray[19], out iVal))
                    batteryGUIData.BatteryVolts = iVal; // Batt Volts
                else
                    batteryGUIData.BatteryVolts = 0; // Batt Volts

                if (Double.TryParse(sarray[20], out iVal))
                    batteryGUIData.BatteryCurrent = iVal; // Batt Current
                else
                    batteryGUIData.BatteryCurrent = 0; // Batt Current


                if (Double.TryParse(sarray[21], out iVal))
                    batteryGUIData.Tempture1 = iVal; // Temp 1
                else
                    batteryGUIData.Tempture1 = 0; // Temp 1

                if (Double.TryParse(sarray[22], out iVal))
                    batteryGUIData.Tempture2 = iVal; // Temp 2
                else
                    batteryGUIData.Tempture2 = 0; // Temp 2

                if (Double.TryParse(sarray[23], out iVal))
                    batteryGUIData.Tempture3 = iVal; // Temp 3
                else
                    batteryGUIData.Tempture3 = 0; // Temp 3

                // Only a whole number parses here, so "3.0" gives 0.
                if (Int32.TryParse(sarray[24], out iVal2))
                    batteryGUIData.LED_Levle = iVal2; // Led Level
                else
                    batteryGUIData.LED_Levle = 0; // Led Level

                if (Double.TryParse(sarray[MaxGUIElements].Replace("%", ""), out iVal))
                    batteryGUIData.BatteryWare = iVal; // Battery Ware
                else
                    batteryGUIData.BatteryWare = 0; // Battery Ware


                if (Double.TryParse(sarray[26].Replace("%", ""), out iVal))
                    batteryGUIData.BatteryUsed = iVal; // Battery Used
                else
                    batteryGUIData.BatteryUsed = 0; // Battery Used

                // Fix For Continuity
                batteryGUIData.IPAddress = String.Empty;
              // A 27-field line leaves IPAddress empty; with 28 or more fields, index 27 fills it
              // and any later fields are ignored.
              if (sarray.Length > 27)
                  batteryGUIData.IPAddress = sarray[27];

                return batteryGUIData;
            }

            return null;
        }

        /// <summary>
        /// Maps fields by position like the GUI conversion, but every numeric and date field uses
        /// TryParse, so once a line has 22 fields no field content can make it throw.
        /// </summary>
        private BatteryEventData ConvertStringtoEvent(String eventString)
        {
            double iVal = 0;
            DateTime t = DateTime.Now;
            BatteryEventData batteryEventData = new BatteryEventData();

            String[] sarray = eventString.Split(',');

            // Fields 0 to 21 are read, so lines with fewer than 22 fields give null, and the sending
            // overload then returns false without contacting the service.
            if (sarray.Length >= 22)
            {
                batteryEventData.SerialNumber = sarray[0];
                batteryEventData.HostName = sarray[1];
                batteryEventData.Location = sarray[2];
                batteryEventData.UserName = sarray[3];
                batteryEventData.BoardVersion = sarray[4];
                batteryEventData.GUIRevision = sarray[5];
                batteryEventData.FirmwareRevision = sarray[6];
                batteryEventData.BatteryType = sarray[7];
                batteryEventData.CartName = sarray[8];

               // Date and time arrive as two fields and are joined with a space before parsing.
               // If the parse fails, the time stamp is the current local time.
               if (DateTime.TryParse(sarray[9] + " " + sarray[10], out t))
                    batteryEventData.TimeStamp = t;
                else
                    batteryEventData.TimeStamp = DateTime.Now;

                batteryEventData.Type = sarray[11];
                batteryEventData.Status = sarray[12];

                // Index 13 holds the charge, and its percent sign is removed, so "64%" becomes 64.
                if (Double.TryParse(sarray[MaxEventElements].Replace("%", ""), out iVal))
                    batteryEventData.Charge = iVal; // battery %
                else
                    batteryEventData.Charge = 0; // battery %

                // Stored as text without parsing.
                batteryEventData.TimeRemaining = sarray[14];

                if (Double.TryParse(sarray[15], out iVal))
                    batteryEventData.LoadVolts = iVal; // Load Volts
                else
                    batteryEventData.LoadVolts = 0; // Load Volts

                if (Double.TryParse(sarray[16], out iVal))
                    batteryEventData.LoadAmps = iVal;
                else
                    batteryEventData.LoadAmps = 0;

                if (Double.TryParse(sarray[17], out iVal))
                    batteryEventData.BattVolts = iVal; // Batt Volts
                else
                    batteryEventData.BattVolts = 0; // Batt Volts

                if (Double.TryParse(sarray[18], out iVal))
                    batteryEventData.BattAmps = iVal; // Batt Current
                else
                    batteryEventData.BattAmps = 0; // Batt Current

                if (Double.TryParse(sarray[19], out iVal))
                    batteryEventData.Temp1 = iVal; // Temp 1
                else
                    batteryEventData.Temp1 = 0; // Temp 1

                if (Double.TryParse(sarray[20], out iVal))
                    batteryEventData.Temp2 = iVal; // Temp 2
                else
                    batteryEventData.Temp2 = 0; // Temp 2

                if (Double.TryParse(sarray[21], out iVal))
                    batteryEventData.Temp3 = iVal; // Temp 3
                else
                    batteryEventData.Temp3 = 0; // Temp 3
                return batteryEventData;

            }
            return null;

        }


        /// <summary>
        /// Runs an interactive console loop: each pass sends a CartStatus with the counter in
        /// BatteryLevel and UsageCounter and the time of day in Location, then waits for a key, and
        /// only a lowercase 'x' ends it.
        /// </summary>
        public void sendXMLData()
        {
            // Uses the service client directly instead of CustomClientChannel, and configFile is
            // not passed to it.
            CartStatusServiceClient client = new CartStatusServiceClient(serviceName,serviceURL);
            int i = 0;
            do
            {
                CartStatus status = new CartStatus();
                i++;
                status.BatteryLevel = i;
                status.Id = 1;
                status.IsCritical = false;
                status.Location = DateTime.Now.ToLongTimeString();
                status.UsageCounter = i;
                    
                var result = client.UpdateCartStatus(status);
                // A failed update only prints a message, and the loop goes on.
                if (!result.IsSuccessful)
                Console.WriteLine("Could not update XML file because the web was trying to read it, use a database so you dont have this problem");

                Console.WriteLine("Updating service... press any key to update again, or x to exit");
                } while (Console.ReadKey().KeyChar != 'x');
            // Reached only after 'x' is pressed; an exception from UpdateCartStatus leaves the
            // loop without reaching this close.
            client.Close();
        }
        
    }
}
