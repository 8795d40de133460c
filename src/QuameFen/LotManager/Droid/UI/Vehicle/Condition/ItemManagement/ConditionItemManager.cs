/*
 * Keeps a fixed list of vehicle body sections, one ConditionItem each, starting undamaged, and
 * turns their damage state into a single layered car picture. Every entry pairs a section with a
 * mask color and an overlay drawable, so a caller can find an item either by section or by color.
 * Damage is set by toggling one item, or in bulk from ConditionResult records through
 * UpdateCondition. BuildDrawable then stacks the base car image with the overlay of each damaged
 * item, and each overlay's opacity comes from that item's damage level. The list itself is the
 * only state, and its order is the order the overlays are drawn.
 */
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Graphics;
using Android.Graphics.Drawables;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using Color = Android.Graphics.Color;

namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition.ItemManagement
{
    /// <summary>
    /// Being a List&lt;ConditionItem&gt;, the manager exposes the usual list members, so callers
    /// can also read, add or remove items directly; the methods below go through the same list.
    /// </summary>
    public class ConditionItemManager : List<ConditionItem>
    {
        public ConditionItemManager()
        {
            Logger.Trace("[ConditionItemManager:ConditionItemManager]");
            // The list is filled at construction, so a new manager always holds the full set of 27
            // sections before any lookup or update.
            Initialize();
        }

        protected void Initialize()
        {
            Logger.Trace("[ConditionItemManager:Initialize]");
            // Clearing first means calling Initialize again resets the list to the defaults
            // instead of appending a second copy of every section, which Find would then shadow
            // with the stale first entry.
            Clear();

            // Every entry starts the same way: no ID, not damaged, DamageLevel "0" and empty
            // notes. Only the section, mask color and overlay differ between entries, and the 27
            // mask colors are all distinct so a color lookup matches at most one item. The Add
            // order is also the layer order in BuildDrawable, so later entries such as ENGINE draw
            // on top of earlier ones such as the tires.
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.LEFT_FRONT_TIRE,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 255, 102),
                OverlayResource = Resource.Drawable.LeftFrontTireOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.LEFT_REAR_TIRE,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 102, 204),
                OverlayResource = Resource.Drawable.LeftRearTireOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.RIGHT_FRONT_TIRE,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 204, 204),
                OverlayResource = Resource.Drawable.RightFrontTireOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.RIGHT_REAR_TIRE,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 102, 0),
                OverlayResource = Resource.Drawable.RightRearTireOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVER_FRONT_QUARTER_PANEL,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 255, 51),
                OverlayResource = Resource.Drawable.DriverFrontFenderOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVER_FRONT_DOOR,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 204, 153),
                OverlayResource = Resource.Drawable.DriverFrontDoorOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVER_REAR_DOOR,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 153, 153),
                OverlayResource = Resource.Drawable.DriverRearDoorOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVER_REAR_QUARTER_PANEL,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 102, 153),
                OverlayResource = Resource.Drawable.DriverRearQuarterOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.PASSENGER_FRONT_QUARTER_PANEL,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 204, 255),
                OverlayResource = Resource.Drawable.PassengerFrontFenderOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.PASSENGER_FRONT_DOOR,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 153, 204),
                OverlayResource = Resource.Drawable.PassengerFrontDoorOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.PASSENGER_REAR_DOOR,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 153, 0),
                OverlayResource = Resource.Drawable.PassengerRearDoorOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.PASSENGER_REAR_QUARTER_PANEL,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 102, 51),
                OverlayResource = Resource.Drawable.PassengerRearQuarterOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.FRONT_BUMPER,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 255, 204),
                OverlayResource = Resource.Drawable.FrontBumperOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.FRONT_HEADLIGHT,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 204, 255, 255),
                OverlayResource = Resource.Drawable.FrontHeadlightOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.FRONT_HOOD,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 255, 0),
                OverlayResource = Resource.Drawable.FrontHoodOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.WINDSHIELD,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 204, 51),
                OverlayResource = Resource.Drawable.WindshieldOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVER_FRONT_WINDOW,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 204, 102),
                OverlayResource = Resource.Drawable.DriverFrontWindowOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVER_REAR_WINDOW,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 153, 102),
                OverlayResource = Resource.Drawable.DriverRearWindowOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.PASSENGER_FRONT_WINDOW,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 153, 255),
                OverlayResource = Resource.Drawable.PassengerFrontWindowOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.PASSENGER_REAR_WINDOW,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 153, 51),
                OverlayResource = Resource.Drawable.PassengerRearWindowOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.ROOF,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 204, 0),
                OverlayResource = Resource.Drawable.RoofOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.REAR_WINDOW,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 102, 255),
                OverlayResource = Resource.Drawable.RearWindowOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.TRUNK,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 102, 102),
                OverlayResource = Resource.Drawable.TrunkOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.TAILLIGHT,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 204, 255, 204),
                OverlayResource = Resource.Drawable.TaillightOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.REAR_BUMPER,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 255, 51, 204),
                OverlayResource = Resource.Drawable.RearBumperOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.DRIVETRAIN,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 204, 255, 102),
                OverlayResource = Resource.Drawable.DrivetrainOverlay,
                Notes = ""
            });
            Add(new ConditionItem()
            {
                ID = "",
                Section = VehicleSection.ENGINE,
                Damaged = false,
                DamageLevel = "0",
                MaskColor = Color.Argb(255, 204, 255, 153),
                OverlayResource = Resource.Drawable.EngineOverlay,
                Notes = ""
            });
        }

        /// <summary>
        /// Find returns the first item whose Section matches, or null; with null nothing changes
        /// and false is returned. Only Damaged is flipped, so DamageLevel keeps its earlier value
        /// and still decides the overlay's opacity in BuildDrawable.
        /// </summary>
        public bool ToggleConditionItem(VehicleSection eVehicleSection)
        {
            bool bSuccess = false;

            ConditionItem? oItem = Find(c => c.Section == eVehicleSection);
            if (oItem != null)
            {
                Logger.Trace("[ConditionItemManager:ToggleConditionItem:1] oItem=" + oItem);
                oItem.Damaged = !oItem.Damaged;
                bSuccess = true;
            }
            Logger.Trace("[ConditionItemManager:ToggleConditionItem:1] bSuccess=" + bSuccess);
            return bSuccess;
        }

        /// <summary>
        /// Works like the section overload but matches on MaskColor and returns the toggled item
        /// itself, or null when no mask color is equal. Equality covers all four ARGB channels, so
        /// a color whose alpha is not 255 never matches because every mask is built with alpha 255.
        /// bSuccess is only logged here; callers test the returned item instead.
        /// </summary>
        public ConditionItem? ToggleConditionItem(Color oMaskColor)
        {
            bool bSuccess = false;

            ConditionItem? oItem = Find(c => c.MaskColor.Equals(oMaskColor));
            if (oItem != null)
            {
                Logger.Trace("[ConditionItemManager:ToggleConditionItem:2] oItem=" + oItem);
                oItem.Damaged = !oItem.Damaged;
                bSuccess = true;
            }
            Logger.Trace("[ConditionItemManager:ToggleConditionItem:2] bSuccess=" + bSuccess);
            return oItem;
        }

        /// <summary>
        /// Applies a set of stored results on top of the current items. A null list changes
        /// nothing. Each result marks its matching item damaged and copies its ID, level and notes.
        /// Items with no result are left as they are, so damage set earlier is not cleared. If two
        /// results name the same section, the later one wins.
        /// </summary>
        public void UpdateCondition(List<ConditionResult>? oConditions)
        {
            Logger.Trace("[ConditionItemManager:UpdateCondition]");

            if (oConditions != null)
            {
                Logger.Trace("[ConditionItemManager:UpdateCondition] oConditions.Count=" + oConditions.Count);
                for (int i = 0; i < oConditions.Count; i++)
                {
                    // Sections are matched by their ToString names rather than by value, so a
                    // result's Section only has to carry the same name as the VehicleSection
                    // member. The string interpolations below turn a null value into an empty
                    // string rather than null.
                    foreach (ConditionItem oItem in this.Where(x => x.Section.ToString() == oConditions[i].Section.ToString()))
                    {
                        Logger.Trace("[ConditionItemManager:UpdateCondition] Damaged Part: " + oItem.Section);
                        oItem.ID = oConditions[i].ID.ToString();
                        oItem.Damaged = true;
                        // The level is stored as text, but BuildDrawable parses it with int.Parse,
                        // so it must hold a whole number such as "25" or drawing throws a
                        // FormatException.
                        oItem.DamageLevel = $"{oConditions[i].DamageLevel}";
                        oItem.Notes = $"{oConditions[i].Notes}";
                    }
                }
            }
        }

        /// <summary>
        /// Builds the picture bottom-up. Layer 0 is the plain car image, and one overlay is added
        /// for each damaged item, in list order. A LayerDrawable draws its first layer underneath
        /// and each later one on top, so with the tires and hood damaged, the hood overlay lies
        /// above the tire overlays.
        /// </summary>
        public LayerDrawable BuildDrawable(Activity oActivity)
        {
            Logger.Trace("[ConditionItemManager:BuildDrawable]");
            List<Drawable> oLayers = new()
            {
                oActivity.Resources!.GetDrawable(Resource.Drawable.CarImage)
            };

            foreach (ConditionItem oItem in this)
            {
                // Items are skipped unless they are damaged and have an overlay resource; 0 is
                // never a valid Android resource ID.
                if ((oItem.Damaged) && (oItem.OverlayResource != 0))
                {
                    Logger.Trace("[ConditionItemManager:BuildDrawable] Damaged Item: " + oItem.Section);

                    // The opacity comes from the item's DamageLevel through GetAlphaLevelByDamage;
                    // for example, level "35" parses to 35 and gives alpha 160.
                    oActivity.Resources.GetDrawable(oItem.OverlayResource).SetAlpha(GetAlphaLevelByDamage(int.Parse(oItem.DamageLevel)));

                    oLayers.Add(oActivity.Resources.GetDrawable(oItem.OverlayResource));
                }
            }

            Logger.Trace("[ConditionItemManager:BuildDrawable] Flatten");
            return new LayerDrawable(oLayers.ToArray());
        }

        /// <summary>
        /// Maps a damage level to a drawable alpha between 0 and 255 in fixed steps: up to 10 gives
        /// 0 (the overlay is present but invisible), 11–20 gives 40, 21–30 gives 95, 31–40 gives
        /// 160, and anything above 40 gives fully opaque 255. For example, 25 fails the 10 and 20
        /// tests and passes the 30 test, giving 95. Negative levels fall into the first band and
        /// give 0.
        /// </summary>
        protected int GetAlphaLevelByDamage(int iDamageLevel)
        {
            int iAlpha;

            if (iDamageLevel <= 10) iAlpha = 0;
            else if (iDamageLevel <= 20) iAlpha = 40;
            else if (iDamageLevel <= 30) iAlpha = 95;
            else if (iDamageLevel <= 40) iAlpha = 160;
            else iAlpha = 255;

            Logger.Trace("[ConditionFragment:GetAlphaLevelByDamage] iAlpha=" + iAlpha);

            return iAlpha;
        }
    }
}
