/*
 * Battery event record sent through UpdateBatteryEventData. The data contract serializer writes
 * each [DataMember] property under its own name, so renaming a property changes the message the
 * service receives. Text fields identify the board, cart and user, and the readings are doubles.
 */
using System;
using System.Runtime.Serialization;

namespace DALVELIA.iCart.Contracts.DTO
{
    [DataContract]
    public class BatteryEventData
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
        /// The separate date and time fields of an event line end up in this one value.
        /// </summary>
        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string Status { get; set; }

        /// <summary>
        /// Holds a plain number: the event line's "87%" arrives here as 87.
        /// </summary>
        [DataMember]
        public double Charge { get; set; }

        [DataMember]
        public string TimeRemaining { get; set; }

        [DataMember]
        public double LoadVolts { get; set; }

        [DataMember]
        public double LoadAmps { get; set; }

        [DataMember]
        public double BattVolts { get; set; }

        [DataMember]
        public double BattAmps { get; set; }

        [DataMember]
        public double Temp1 { get; set; }

        [DataMember]
        public double Temp2 { get; set; }

        [DataMember]
        public double Temp3 { get; set; }
    }
}
