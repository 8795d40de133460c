/*
 * Holds a save-supplemental-data reply, which adds only Context to the shared payload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// This Context is a plain long that reads 0 until set.
        /// </summary>
        public long Context { get; set; }


        public SaveSupplementalDataResponsePayload()
            : base()
        {
            Logger.Trace("[SaveSupplementalDataResponsePayload:SaveSupplementalDataResponsePayload]");
        }
    }
}
