/*
 * Read-write contract for the time of the last alert.
 */
using System;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Common
{
    public interface ILastAlertDateTime
    {
        DateTime LastAlertDateTime { get; set; }
    }
}
