/*
 * ScriptableObject asset that holds selection and race state shared between scripts.
 * CreateAssetMenu lets it be created from the Assets menu. Racers raise the lap counters, and
 * GameManager resets some of them when a race starts.
 */
using UnityEngine;
using System.Collections.Generic;
[ CreateAssetMenu()]
public class GameData : ScriptableObject
{
    public int LevelNo;
    public int trackNo;

    public int currBike;
    public string selectedBike;
    public string gameMode;
    public string playerName;
    public string city;
    public string country;
    public int OpponentCount;
    public int lapsCount;
    public int StageNo;

    public List<string> LostBikes = new List<string>();



    /// <summary>
    /// Laps finished by the player; set to 0 in GameManager.Start and raised by DirectionIndicator.
    /// </summary>
    public int PLapses;
    public int ELapses_Bike1;
    public int ELapses_Bike2;
    public int ELapses_Bike3;
    public int ELapses_Bike4;
    public int ELapses_Bike5;
    public int ELapses_Bike6;
    public int ELapses_Bike7;
    public int ELapses_Bike8;

    public int ELapses_Jeep1;
    public int ELapses_Jeep2;
    public int ELapses_Heli1;
    public int ELapses_Heli2;
    public int ELapses_Car;

}
