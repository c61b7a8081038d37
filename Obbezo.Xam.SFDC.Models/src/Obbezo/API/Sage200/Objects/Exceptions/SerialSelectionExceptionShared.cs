/*
 * Describes a failed serial or batch selection so that the client can show why each identification
 * number could not be taken. The exception carries a SerialSelectionExceptionDetails, which
 * records the item, the bin and one SerialSelectionFailure per problem number. StatusText turns
 * each failure's reason and its ActualLocations into display text. The nested types and the Type
 * member are marked for data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Obbezo.API.Sage200.Objects.Exceptions
{
    [DataContract]
    public class SerialSelectionExceptionShared : Exception
    {
        public SerialSelectionExceptionShared() : base("")
        {

        }
        public SerialSelectionExceptionShared(string message) : base(message)
        {

        }

        public SerialSelectionExceptionDetails Details { get; set; }
    }

    [DataContract]
    public class SerialSelectionExceptionDetails
    {
        /// <summary>
        /// The value that Type is initialised to, so that serialized details say what kind of
        /// exception payload they are.
        /// </summary>
        public const string TYPE_NAME = "SerialSelection";

        public SerialSelectionExceptionDetails()
        {

        }

        [DataMember]
        public long ItemID { get; set; }

        [DataMember]
        public string BinName { get; set; }

        [DataMember]
        public List<SerialSelectionFailure> SerialSelectionFailures { get; set; } = new List<SerialSelectionFailure>();

        [DataContract]
        public class SerialSelectionFailure
        {
            [DataMember]
            public decimal QuantityMissing { get; set; }

            [DataMember]
            public List<Location> ActualLocations { get; set; }

            [DataMember]
            public string IdentificationNo { get; set; }

            [DataMember]
            public FailureReason Status { get; set; }

            /// <summary>
            /// Builds the user-facing explanation from Status; only the two "found elsewhere"
            /// reasons read ActualLocations, so that list must be set for those statuses.
            /// </summary>
            public string StatusText
            {
                get
                {
                    switch (Status)
                    {
                        case FailureReason.AllocatedElsewhere:
                        case FailureReason.ItsSomewhereElse:
                            string returnStr = "";
                            // Only locations that still hold stock and carry an allocation
                            // reference count as allocated; for example {A1, B1, 2} becomes the
                            // line "A1 - B1 - 2" under "Allocated to -".
                            var allocList = ActualLocations.Where(c => c.Quantity > 0 && !string.IsNullOrEmpty(c.AllocReference)).ToList();

                            if (allocList.Count() > 0)
                            {
                                var allocListStr = allocList
                                    .Select(c => $"{c.AllocReference} - {c.BinName} - {c.Quantity}").ToArray();
                                returnStr += $"Allocated to - {Environment.NewLine}{string.Join(Environment.NewLine, allocListStr)}";
                            }

                            // The remaining stocked locations without an allocation reference are
                            // listed as plain bins, such as "B2 - 5"; zero-quantity locations
                            // appear in neither list, and if both lists are empty the result is an
                            // empty string.
                            var otherBins = ActualLocations.Where(c => c.Quantity > 0 && string.IsNullOrEmpty(c.AllocReference));

                            if (otherBins.Count() > 0)
                            {
                                var otherBinsStr = otherBins
                                    .Select(c => $"{c.BinName} - {c.Quantity}").ToArray();

                                returnStr += $"In another bin - {Environment.NewLine}{string.Join(Environment.NewLine, otherBinsStr)}";
                            }
                            return returnStr;
                        case FailureReason.LeftSystem: return "No longer in stock (e.g. sent out for order)";
                        case FailureReason.NeverExisted: return "Never existed in stock - It may not have been booked in yet";
                        default:
                            return "";
                    }
                }
            }


            public enum FailureReason
            {
                NeverExisted,
                ItsSomewhereElse,
                LeftSystem,
                AllocatedElsewhere
            }
        }

        [DataContract]
        public class Location
        {
            [DataMember]
            public string BinName { get; set; }

            [DataMember]
            public long BinItemID { get; set; }

            [DataMember]
            public decimal Quantity { get; set; }

            [DataMember]
            public string AllocReference { get; set; }

        }

        /// <summary>
        /// The private setter keeps TYPE_NAME as the value unless deserialization assigns another.
        /// </summary>
        [DataMember]
        public string Type { get; private set; } = TYPE_NAME;
    }
}
