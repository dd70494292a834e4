using UnityEngine;

namespace UnitySteer.Vehicles
{
    /// <summary>
    /// A delegate for handling arrival at a particular destination.
    /// </summary>
    /// <param name="vehicle">The vehicle that has arrived at its destination.</param>
    /// <param name="point">The arrival point.</param>
    public delegate void VehicleArrivalHandler(SimpleVehicle vehicle, Vector3 point);
}
