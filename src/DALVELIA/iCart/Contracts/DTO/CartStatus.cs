/*
 * Per-cart status sent through UpdateCartStatus: id, battery level, usage counter, critical flag
 * and location, each serialized under its own name.
 */
using System.Runtime.Serialization;

namespace DALVELIA.iCart.Contracts.DTO
{
    [DataContract]
    public class CartStatus
    {
        [DataMember]
        public int Id { get; set; }

        [DataMember]
        public int BatteryLevel { get; set; }

        [DataMember]
        public int UsageCounter { get; set; }

        [DataMember]
        public bool IsCritical { get; set; }

        [DataMember]
        public string Location { get; set; }
    }
}
