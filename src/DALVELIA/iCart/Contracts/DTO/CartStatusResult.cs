/*
 * Reply from each service operation: a success flag and a message text.
 */
using System.Runtime.Serialization;

namespace DALVELIA.iCart.Contracts.DTO
{
    [DataContract]
    public class CartStatusResult
    {
        [DataMember]
        public bool IsSuccessful { get; set; }

        [DataMember]
        public string Messsage { get; set; }
    }
}
