namespace QuameFen.LotManager.Droid.UI.Vehicle.Condition.ItemManagement
{
    /// <summary>
    /// Members take implicit values from 0 in the order declared, so inserting or reordering one
    /// shifts the number of every later section, ENGINE included.
    /// </summary>
    public enum VehicleSection
    {
        // Driver side tires go FIRST
        LEFT_FRONT_TIRE,
        LEFT_REAR_TIRE,

        // Passenger side tires go SECOND
        RIGHT_FRONT_TIRE,
        RIGHT_REAR_TIRE,

        // Left (driver) Panels go LAST on driver side
        DRIVER_FRONT_QUARTER_PANEL,
        DRIVER_FRONT_DOOR,
        DRIVER_REAR_DOOR,
        DRIVER_REAR_QUARTER_PANEL,

        // Right (passenger) Panels go LAST on passenger side
        PASSENGER_FRONT_QUARTER_PANEL,
        PASSENGER_FRONT_DOOR,
        PASSENGER_REAR_DOOR,
        PASSENGER_REAR_QUARTER_PANEL,

        // Front of Vehicle
        FRONT_BUMPER,
        FRONT_HEADLIGHT,

        //Hood LAST on front of vehicle
        FRONT_HOOD,

        // Passenger Compartment Glass
        WINDSHIELD,
        DRIVER_FRONT_WINDOW,
        DRIVER_REAR_WINDOW,
        PASSENGER_FRONT_WINDOW,
        PASSENGER_REAR_WINDOW,

        // Top of Vehicle
        ROOF,

        // Rear of Vehicle
        REAR_WINDOW,

        TRUNK,

        TAILLIGHT,

        REAR_BUMPER,

        // CATCH-ALL ITEMS
        DRIVETRAIN,
        ENGINE
    }
}
