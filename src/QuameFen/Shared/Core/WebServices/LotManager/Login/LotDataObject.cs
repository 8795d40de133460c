/*
 * Describes one lot as an id and a text description, deriving from BaseJsonObject like the
 * make-and-model data object.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.LotManager.Login
{
    /// <summary>
    /// One storage lot of the company.
    /// </summary>
    public class LotDataObject : BaseJsonObject
    {
        /// <summary>
        /// Long id; 0 on a new instance.
        /// </summary>
        public long ID { get; set; }
        public string Description { get; set; }


        public LotDataObject()
            : base()
        {
            Logger.Trace("[LotDataObject:LotDataObject]");
        }
    }
}
