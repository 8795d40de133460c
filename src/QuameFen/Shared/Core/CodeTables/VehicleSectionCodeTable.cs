/*
 * Lists the vehicle parts that a condition entry can be recorded against, pairing each display
 * label with an upper-case code. Entries run from the tires to the driver side, the passenger
 * side, the front, the glass, the roof and the rear, and end with mechanical parts. A placeholder
 * can be put first.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.CodeTables
{
    public class VehicleSectionCodeTable : CodeTable<string, string>
    {
        #region CONSTRUCTORS

        public VehicleSectionCodeTable(bool bIncludeEmptyFirstItem = false)
            : base()
        {
            // Twenty-seven parts follow, and the flag adds a placeholder ahead of them for 28 in
            // all.
            if (bIncludeEmptyFirstItem)
            {
                // The placeholder stores an empty code and a third argument of -1, lower than
                // every part's value.
                this.Add(new CodeTableElement<string, string>(" <Section> ", "", -1));
            }

            // Third arguments run from 10 to 270 in steps of ten, following the order of these
            // calls.
            this.Add(new CodeTableElement<string, string>("Left front tire", "LEFT_FRONT_TIRE", 10));
            this.Add(new CodeTableElement<string, string>("Left rear tire", "LEFT_REAR_TIRE", 20));
            this.Add(new CodeTableElement<string, string>("Right front tire", "RIGHT_FRONT_TIRE", 30));
            this.Add(new CodeTableElement<string, string>("Right rear tire", "RIGHT_REAR_TIRE", 40));
            // Labels abbreviate quarter as 1/4, while the codes spell QUARTER out.
            this.Add(new CodeTableElement<string, string>("Driver front 1/4 panel", "DRIVER_FRONT_QUARTER_PANEL", 50));
            this.Add(new CodeTableElement<string, string>("Driver front door", "DRIVER_FRONT_DOOR", 60));
            this.Add(new CodeTableElement<string, string>("Driver rear door", "DRIVER_REAR_DOOR", 70));
            this.Add(new CodeTableElement<string, string>("Driver rear 1/4 panel", "DRIVER_REAR_QUARTER_PANEL", 80));
            this.Add(new CodeTableElement<string, string>("Passenger front 1/4 panel", "PASSENGER_FRONT_QUARTER_PANEL", 90));
            this.Add(new CodeTableElement<string, string>("Passenger front door", "PASSENGER_FRONT_DOOR", 100));
            this.Add(new CodeTableElement<string, string>("Passenger rear door", "PASSENGER_REAR_DOOR", 110));
            this.Add(new CodeTableElement<string, string>("Passenger rear 1/4 panel", "PASSENGER_REAR_QUARTER_PANEL", 120));
            // The label covers bumper and grille, but the code is just FRONT_BUMPER. Keep the code
            // when renaming the label, since the code is the stored value.
            this.Add(new CodeTableElement<string, string>("Front bumper and grille", "FRONT_BUMPER", 130));
            this.Add(new CodeTableElement<string, string>("Front headlight", "FRONT_HEADLIGHT", 140));
            this.Add(new CodeTableElement<string, string>("Front hood", "FRONT_HOOD", 150));
            this.Add(new CodeTableElement<string, string>("Windshield", "WINDSHIELD", 160));
            this.Add(new CodeTableElement<string, string>("Driver front window", "DRIVER_FRONT_WINDOW", 170));
            this.Add(new CodeTableElement<string, string>("Driver rear window", "DRIVER_REAR_WINDOW", 180));
            this.Add(new CodeTableElement<string, string>("Passenger front window", "PASSENGER_FRONT_WINDOW", 190));
            this.Add(new CodeTableElement<string, string>("Passenger rear window", "PASSENGER_REAR_WINDOW", 200));
            this.Add(new CodeTableElement<string, string>("Roof", "ROOF", 210));
            this.Add(new CodeTableElement<string, string>("Rear window", "REAR_WINDOW", 220));
            this.Add(new CodeTableElement<string, string>("Trunk", "TRUNK", 230));
            this.Add(new CodeTableElement<string, string>("Taillight", "TAILLIGHT", 240));
            this.Add(new CodeTableElement<string, string>("Rear bumper", "REAR_BUMPER", 250));
            // Drivetrain and Engine are mechanical parts rather than body sections, and they close
            // the list.
            this.Add(new CodeTableElement<string, string>("Drivetrain", "DRIVETRAIN", 260));
            this.Add(new CodeTableElement<string, string>("Engine", "ENGINE", 270));
        }

        #endregion
    }
}
