/*
 * Offers five overall damage levels for a whole vehicle, storing each as a number from 0 to 100 in
 * steps of 25. MapOverallDamageLevel converts any other number to the nearest level at or above
 * it, capped at 100.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.Common.ViolationNotice.Images;

namespace QuameFen.Shared.Core.CodeTables
{
    public class VehicleOverallDamageLevelCodeTable : CodeTable<string, long>
    {
        #region CONSTANTS
        /// <summary>
        /// Protected, so subclasses can read these values; the mapping below relies on them rising
        /// in order.
        /// </summary>
        protected const long
            LEVEL_NONE = 0,
            LEVEL_MINOR = 25,
            LEVEL_MODERATE = 50,
            LEVEL_MAJOR = 75,
            LEVEL_EXTENSIVE = 100;

        #endregion

        #region CONSTRUCTORS

        public VehicleOverallDamageLevelCodeTable()
            : base()
        {
            this.Add(new CodeTableElement<string, long>("None", LEVEL_NONE, 100));
            this.Add(new CodeTableElement<string, long>("Minor/cosmetic", LEVEL_MINOR, 200));
            this.Add(new CodeTableElement<string, long>("Moderate/body", LEVEL_MODERATE, 300));
            this.Add(new CodeTableElement<string, long>("Major/mechanical", LEVEL_MAJOR, 400));
            this.Add(new CodeTableElement<string, long>("Extensive", LEVEL_EXTENSIVE, 500));
        }

        #endregion

        #region CLASS METHODS

        public static long MapOverallDamageLevel(long lOriginalDamageLevel)
        {
            long
                lResult;

            // For example, 40 is above 25 but not above 50, so it maps to 50; 0 and any negative
            // value map to None.
            if (lOriginalDamageLevel <= 0)
            {
                lResult = LEVEL_NONE;
            }
            else
            if (lOriginalDamageLevel <= LEVEL_MINOR)
            {
                lResult = LEVEL_MINOR;
            }
            else
            if (lOriginalDamageLevel <= LEVEL_MODERATE)
            {
                lResult = LEVEL_MODERATE;
            }
            else
            if (lOriginalDamageLevel <= LEVEL_MAJOR)
            {
                lResult = LEVEL_MAJOR;
            }
            else
            {
                // Anything above 75 lands here, so 90 and 250 both become 100.
                lResult = LEVEL_EXTENSIVE;
            }

            Logger.Trace("[VehicleOverallDamageLevelCodeTable:MapDamageLevel] lOriginalDamageLevel=" + lOriginalDamageLevel);
            Logger.Trace("[VehicleOverallDamageLevelCodeTable:MapDamageLevel] lNewDamageLevel=" + lResult);

            return lResult;
        }
        #endregion
    }
}
