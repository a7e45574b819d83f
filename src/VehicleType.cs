/*
 * Names each vehicle kind, numbered implicitly from zero in listed order.
 */
using UnityEngine;

public enum VehicleType
{
    Bike_1,
    Bike_2,
    Bike_3,
    Bike_4,
    Bike_5,
    Bike_6,
    Bike_7,
    Bike_8,
    /// <summary>
    /// Player has value 8, directly after the eight bikes.
    /// </summary>
    Player,
    Jeep_1,
    Jeep_2,
    Jeep_3,
    Heli_1,
    Heli_2

}
