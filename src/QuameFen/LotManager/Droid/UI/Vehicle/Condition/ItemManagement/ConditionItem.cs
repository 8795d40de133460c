/*
 * Plain data holder for one condition entry: string ID, damage level and notes, a VehicleSection,
 * a damaged flag, a Color and an int resource. ToString lists its property values through
 * StringUtilities.GetProperties.
 */
using Android.Graphics;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition.ItemManagement
{
    public class ConditionItem
    {
        #region Properties
        public string ID { get; set; }
        public VehicleSection Section { get; set; }
        public bool Damaged { get; set; }
        public string DamageLevel { get; set; }
        public Color MaskColor { get; set; }
        public int OverlayResource { get; set; }
        public string Notes { get; set; }
        #endregion Properties

        #region Public Methods
        public override string ToString()
        {
            return StringUtilities.GetProperties( this );
        }
        #endregion Public Methods
    }
}
