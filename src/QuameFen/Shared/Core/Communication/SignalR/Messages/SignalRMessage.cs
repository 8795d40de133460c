using System;
using System.Collections.Generic;
using System.Linq;
using Humanizer;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Communication.SignalR.Messages
{
    /// <summary>
    /// A single SignalRmessage.
    /// </summary>
    public class SignalRMessage
    {
        /// <summary>
        /// Field separator of the wire format: ID^CODE^param1^param2...
        /// </summary>
        protected const char FIELD_DELIMITER = '^';
        /// <summary>
        /// Keys are upper-case; codes are upper-cased before lookup, so matching ignores case.
        /// </summary>
        protected static Dictionary<string, SignalRMessageType> MessageCodes;

        // <summary>
        // Gets the message ID.
        // </summary>
        // <value>The message ID.</value>
        public string MessageID { get; protected set; }

        /// <summary>
        /// Gets the message type.
        /// </summary>
        /// <value>The message type.</value>
        public SignalRMessageType MessageType { get; protected set; }

        // <summary>
        // Gets the message code.
        // </summary>
        // <value>The message code.</value>
        public string MessageCode { get; protected set; }

        /// <summary>
        /// Gets the message parameter.
        /// </summary>
        /// <value>The message parameter.</value>
        public List<string> MessageParameters { get; protected set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRMessage"/> class.
        /// </summary>
        public SignalRMessage()
        {
            Logger.Trace("[SignalRMessage:SignalRMessage]");
            MessageID = "";
            MessageType = SignalRMessageType.Unknown;
            MessageCode = "";
            MessageParameters = new List<string>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRMessage"/> class.
        /// </summary>
        /// <param name="sMessage">The s message.</param>
        public SignalRMessage(string sMessage) : this()
        {
            // Parsing failures never throw; a message that cannot be parsed keeps the defaults:
            // empty ID, Unknown type, empty code, no parameters.
            this.Parse(sMessage);
        }

        /// <summary>
        /// Parses the given sMessage.
        /// </summary>
        /// <param name="sMessage">The s message.</param>
        /// <returns>Always <c>false</c>.</returns>
        protected bool Parse(string sMessage)
        {
            bool bSuccess = false;

            if ((sMessage != null) && (sMessage.Length > 0))
            {
                Logger.Trace("[SignalRMessage:Parse] sMessage=" + sMessage);

                // Empty fields are kept, so "5^^x" gives the fields "5", "", "x", and a code of ""
                // maps to Unknown.
                List<string> oFields = sMessage.Split(FIELD_DELIMITER).ToList();

                Logger.Trace("[SignalRMessage:Parse] oFields=" + ( oFields != null ? String.Join(",", oFields.ToArray()) : "NULL!!!" ));

                // sMessage is delimited
                //FORMAT1:0^SendCompanyMessage^aa44bcdf-a641-4f85-91b0-5a55bbea594d^Your company is being test^12345
                //FORMAT2:28758^NOTACK^Unknown message type received: '114'!
                if ((oFields != null) && 
                    (oFields.Count >= 2) &&
                    (oFields[0] != null) &&
                    (oFields[1] != null))
                {
                    MessageID = oFields[0];

                    // Unknown codes leave MessageType as Unknown but still keep the raw text in
                    // MessageCode.
                    if (MessageCodes.ContainsKey(oFields[1].ToUpper()))
                    {
                        MessageType = MessageCodes[oFields[1].ToUpper()];
                    }
                    MessageCode = oFields[1];

                    if (oFields.Count > 2)
                    {
                        // Everything after the code becomes a parameter, in order. For
                        // "7^PING^a^b", the parameters are "a" and "b".
                        MessageParameters.AddRange(oFields.GetRange(2, (oFields.Count - 2)));
                    }
                }
            }
            Logger.Trace("[SignalRMessage:Parse] Complete");

            return bSuccess;
        }

        /// <summary>
        /// Returns true if the acknowledgement should be sent for this message.
        /// </summary>
        /// <param name="oWhitelist">(Optional) The owhitelist.</param>
        /// <returns><c>true</c> if an acknowledgement is required, <c>false</c> otherwise.</returns>
        public bool IsAcknowledgementRequired(List<string> oWhitelist = null)
        {
            bool bSuccess = true;

            if ((MessageID != null) && 
                (oWhitelist != null) &&
                (oWhitelist.Contains(MessageID) == true))
            {
                Logger.Trace("[SignalRMessage:IsAcknowledgementRequired] MessageID is whitelisted");
                bSuccess = false;
            }
            else if (MessageType == SignalRMessageType.Ack)
            {
                Logger.Trace("[SignalRMessage:IsAcknowledgementRequired] MessageType is Ack");
                bSuccess = false;
            }
            Logger.Trace("[SignalRMessage:IsAcknowledgementRequired] bRequired=" + ( bSuccess ));

            return bSuccess;
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String" /> that represents this instance.</returns>
        public override string ToString()
        {
            return StringUtilities.GetProperties(this);
        }

        /// <summary>
        /// Initializes static members of the <see cref="SignalRMessage"/> class.
        /// </summary>
        static SignalRMessage()
        {
            // Static constructor: the code table is ready before any instance parses. A repeated
            // key here would make Add throw and the type would fail to initialize.
            MessageCodes = new Dictionary<string, SignalRMessageType>();
            MessageCodes.Add("ACK", SignalRMessageType.Ack);
            MessageCodes.Add("PPTCLU", SignalRMessageType.PrivatePropertyTowCompanyLotsUpdated);
            MessageCodes.Add("PPSJA", SignalRMessageType.PrivatePropertySpotterJobAssigned);
            MessageCodes.Add("PPSJU", SignalRMessageType.PrivatePropertySpotterJobUnassigned);
            MessageCodes.Add("PPJOBU", SignalRMessageType.PrivatePropertySpotterJobUpdated);
            MessageCodes.Add("PPVIOU", SignalRMessageType.PrivatePropertyViolationUpdated);
            MessageCodes.Add("PING", SignalRMessageType.Ping);
            MessageCodes.Add("PPNOT", SignalRMessageType.PrivatePropertySpotterNotification);
            return;
        }

    }
}
