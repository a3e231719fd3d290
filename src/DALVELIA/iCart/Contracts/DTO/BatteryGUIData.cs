/*
 * Battery readings sent through UpdateBatteryGUIData, serialized by member name like the other
 * contracts. The 28 properties match, in declaration order, the 28 comma-separated fields of the
 * GUI line in the tests, with each field converted to the property's type.
 */
using System;
using System.Runtime.Serialization;

namespace DALVELIA.iCart.Contracts.DTO
{
    [DataContract]
    public class BatteryGUIData
    {
        [DataMember]
        public string SerialNumber { get; set; }

        [DataMember]
        public string HostName { get; set; }

        [DataMember]
        public string Location { get; set; }

        [DataMember]
        public string UserName { get; set; }

        [DataMember]
        public string BoardVersion { get; set; }

        [DataMember]
        public string GUIRevision { get; set; }

        [DataMember]
        public string FirmwareRevision { get; set; }

        [DataMember]
        public string BatteryType { get; set; }

        [DataMember]
        public string CartName { get; set; }

        /// <summary>
        /// A DateTime, so the line's date text has to parse before the record can be built.
        /// </summary>
        [DataMember]
        public DateTime ServiceDate { get; set; }

        [DataMember]
        public string MainCycle { get; set; }

        [DataMember]
        public double Duration { get; set; }

        /// <summary>
        /// Plain ints: the line's hex texts "1F" and "0A" arrive in StatusByte1 and StatusByte2 as
        /// 31 and 10.
        /// </summary>
        [DataMember]
        public int StatusByte1 { get; set; }

        [DataMember]
        public int StatusByte2 { get; set; }

        [DataMember]
        public string TimeRemaining { get; set; }

        [DataMember]
        public double Watts { get; set; }

        /// <summary>
        /// The line's "87%" arrives here as 87.
        /// </summary>
        [DataMember]
        public double Capacity { get; set; }

        [DataMember]
        public double LoadVoltage { get; set; }

        [DataMember]
        public double LoadCurrent { get; set; }

        [DataMember]
        public double BatteryVolts { get; set; }

        [DataMember]
        public double BatteryCurrent { get; set; }

        [DataMember]
        public double Tempture1 { get; set; }

        [DataMember]
        public double Tempture2 { get; set; }

        [DataMember]
        public double Tempture3 { get; set; }

        [DataMember]
        public int LED_Levle { get; set; }

        /// <summary>
        /// The line's "12.5%" arrives here as 12.5.
        /// </summary>
        [DataMember]
        public double BatteryWare { get; set; }

        [DataMember]
        public double BatteryUsed { get; set; }

        [DataMember]
        public string IPAddress { get; set; }
    }
}
