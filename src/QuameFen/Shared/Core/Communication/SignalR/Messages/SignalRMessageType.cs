/*
 * SignalR message kinds numbered implicitly from 0 for Unknown; values follow declaration order,
 * so inserting a member changes the number of every later one.
 */
namespace QuameFen.Shared.Core.Communication.SignalR.Messages
{
    public enum SignalRMessageType
    {

        Unknown,
        Ack,

        PrivatePropertyTowCompanyLotsUpdated,
        PrivatePropertySpotterJobAssigned,
        PrivatePropertySpotterJobUnassigned,
        PrivatePropertySpotterJobUpdated,
        PrivatePropertyViolationUpdated,
        /// <summary>
        /// Ping is declared after the private-property kinds, so its value is 7 and
        /// PrivatePropertySpotterNotification is 8.
        /// </summary>
        Ping,

        PrivatePropertySpotterNotification
        
        
    }
}
