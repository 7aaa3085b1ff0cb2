/*
 * Serializable data contract holding the outcome of a communication negotiation: whether it
 * succeeded, the packet serialization type chosen, and whether compression is disabled.
 */
using System.Runtime.Serialization;

namespace PriroLin.Common.Networking
{
    [DataContract]
    public class NegotiateCommunicationResultWrapper
    {
        /// <summary>
        /// Parameterless constructor lets a serializer create the object and then fill the
        /// properties.
        /// </summary>
        public NegotiateCommunicationResultWrapper() { }
        public NegotiateCommunicationResultWrapper(bool result, PacketSerializationType serializationResult, bool disableCompressionResult)
        {
            Result = result;
            SerializationResult = serializationResult;
            DisableCompressionResult = disableCompressionResult;
        }

        /// <summary>
        /// Order fixes each member's position when serialized, so renumbering changes the
        /// serialized layout.
        /// </summary>
        [DataMember(Order = 0)]
        public bool Result { get; set; }

        [DataMember(Order = 1)]
        public PacketSerializationType SerializationResult { get; set; }

        [DataMember(Order = 2)]
        public bool DisableCompressionResult { get; set; }
    }
}
