/*
 * Platform logging hook: one Trace overload takes only the message, the other also takes a
 * TraceLevel.
 */
namespace BririDex.Shared.Core.Diagnostics
{
    public interface IPlatformLogger
    {
        void Trace(string sMessage);
        void Trace(string sMessage, TraceLevel eTraveLevel);
    }
}
