/*
 * Per-lot summary holding waiting and violation counts and a timestamp, all read-write.
 */
using System;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public interface ISummaryCount
    {
        long CompanyLotId { get; set; }

        long SummaryCountWaiting { get; set; }

        long SummaryCountViolation { get; set; }

        DateTime SummaryCountTimestamp { get; set; }
    }
}
