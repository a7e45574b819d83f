// The host's part: loads the scene named on the command line, then plays the user's commands from standard input.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Speed in units per second of scaled time, so at Time.timeScale 1 each frame moves the bike
    /// 15 × 0.02 = 0.3 units, and at timeScale 0 it does not move.
    /// </summary>
    const float RideSpeed = 15f;
    /// <summary>
    /// The bike last driven and the index of the waypoint it heads for. Both carry over between
    /// ride commands, so a later ride goes on from where the last one stopped.
    /// </summary>
    static GameObject ridden;
    static int rideTarget;

    public static void Main(string[] args)
    {
        // Without arguments the host only prints the command syntax and stops.
        if (args.Length == 0) { Console.WriteLine("usage: SCENE [LEVEL], then run S | click OBJECT METHOD [ARG] | swipe left|right|up|down | ride S [back] | show OBJECT"); return; }
        // Register must come first: Scenes.Data reads the GameData resource that Register stores,
        // so setting LevelNo before it would have nothing to load.
        Scenes.Register();
        if (args.Length > 1) Scenes.Data.LevelNo = int.Parse(args[1]);
        // A number is taken as a build index, and anything else as a scene name.
        if (int.TryParse(args[0], out int index)) SceneManager.LoadScene(index);
        else SceneManager.LoadScene(args[0]);
        // Engine.Step loads a pending scene only at the end of a frame. The second step then runs
        // Start and the first Update of the new objects, before any command is read.
        Engine.Step();
        Engine.Step();
        string line;
        while ((line = Console.ReadLine()) != null) Command(line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries));
    }

    static void Command(string[] words)
    {
        // A word with no argument is dropped without a message, even an unknown one, so "unknown
        // command" only appears when an argument follows.
        if (words.Length < 2) return;
        string rest = words[1];
        switch (words[0])
        {
            // InvariantCulture makes "0.5" parse with a dot whatever the machine's locale.
            case "run": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
            case "ride":
                string[] ride = rest.Split(' ');
                // "back" is honoured only as the second word, so "ride 3 back" rides round(3 /
                // 0.02) = 150 frames in reverse.
                Ride(float.Parse(ride[0], CultureInfo.InvariantCulture), ride.Length > 1 && ride[1] == "back");
                break;
            case "swipe": Swipe(rest); break;
            case "show": Show(rest); break;
            case "click":
                // Splitting into at most three parts keeps spaces in the argument: "click Menu
                // Load level 2" sends "level 2" as one string.
                string[] parts = rest.Split(' ', 3);
                Click(parts[0], parts[1], parts.Length > 2 ? parts[2] : null);
                break;
            default: Console.WriteLine("unknown command: " + words[0]); break;
        }
    }

    /// <summary>What a UI button does: calls the method on the active object, with a number or a word.</summary>
    public static void Click(string objectName, string method, string arg = null)
    {
        GameObject target = GameObject.Find(objectName);
        if (target == null) { Console.WriteLine("no active object " + objectName); return; }
        object value = arg;
        // Int is tried before float, so "3" arrives as an int, "2.5" as a float and "abc" as a
        // string. A missing argument fails both parses and is sent as null.
        if (int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int i)) value = i;
        else if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) value = f;
        target.SendMessage(method, value);
    }

    /// <summary>A finger drags 300 pixels across the screen over five frames (screen y up).</summary>
    public static void Swipe(string direction)
    {
        // The finger starts at (500, 500) and moves 75 pixels per frame for four frames. A right
        // swipe ends at (800, 500). Any other word gives dx = dy = 0, a press that does not move.
        Vector2 start = new Vector2(500, 500);
        float dx = direction == "right" ? 75 : direction == "left" ? -75 : 0, dy = direction == "up" ? 75 : direction == "down" ? -75 : 0;
        for (int i = 0; i <= 4; i++)
        {
            // Frame 0 is Began, frames 1 to 3 are Moved and frame 4 is Ended. Step clears the
            // touches after each frame, so each touch is seen for exactly one frame.
            TouchPhase phase = i == 0 ? TouchPhase.Began : i == 4 ? TouchPhase.Ended : TouchPhase.Moved;
            Engine.SetTouches(new Touch { fingerId = 1, position = new Vector2(start.x + dx * i, start.y + dy * i), phase = phase });
            Engine.Step();
        }
    }

    /// <summary>The rider's part: the player bike goes along its track's waypoints while its BikeControl is enabled; back rides them in reverse from the player's current one.</summary>
    public static void Ride(float seconds, bool back = false)
    {
        // Setting ridden here stops the check below from resetting the target. The reverse ride
        // starts from DirectionIndicator.currPos instead of waypoint 0.
        if (back) { ridden = GameObject.FindGameObjectWithTag("Player"); rideTarget = DirectionIndicator.currPos; }
        // The frame count is seconds / 0.02 rounded, so 2 s gives 100 frames, each ending in one
        // Step.
        for (int frame = (int)Math.Round(seconds / Engine.FrameTime); frame > 0; frame--)
        {
            GameObject bike = GameObject.FindGameObjectWithTag("Player");
            // On the first ride, or after the player object was replaced, the bike starts again at
            // waypoint 0.
            if (bike != ridden) { ridden = bike; rideTarget = 0; }
            BikeControl control = bike != null ? bike.GetComponent<BikeControl>() : null;
            // While BikeControl is missing or disabled, for example before the race starts, frames
            // still step but the bike is left alone.
            if (control != null && control.enabled)
            {
                Transform[] points = bike.GetComponent<DirectionIndicator>().waypoints;
                Vector3 target = points[rideTarget].position;
                // A waypoint within 0.5 units counts as reached, and that frame only advances the
                // index. Going back adds Length - 1, which is minus one modulo Length: with four
                // points, index 0 goes to 3.
                if (Vector3.Distance(bike.transform.position, target) < 0.5f) rideTarget = (rideTarget + (back ? points.Length - 1 : 1)) % points.Length;
                else
                {
                    // The bike is turned to face the target before it moves, so its forward always
                    // points along the leg it is riding.
                    bike.transform.forward = target - bike.transform.position;
                    // MoveTowards stops at the target rather than overshooting it, so the 0.5
                    // arrival check is met even on short legs.
                    bike.transform.position = Vector3.MoveTowards(bike.transform.position, target, RideSpeed * Time.timeScale * Engine.FrameTime);
                }
            }
            Engine.Step();
        }
    }

    public static void Show(string objectName)
    {
        // Engine.Objects includes inactive objects, unlike GameObject.Find in Click, so hidden
        // panels can be inspected too. Objects are searched in creation order.
        foreach (GameObject go in Engine.Objects)
        {
            if (go.name != objectName) continue;
            string line = go.name + ": active " + go.activeInHierarchy + ", position " + go.transform.position + ", forward " + go.transform.forward + ", up " + go.transform.up + ", layer " + go.layer;
            if (go.GetComponent<Text>() != null) line += ", text \"" + go.GetComponent<Text>().text + "\"";
            if (go.GetComponent<Image>() != null) line += ", fill " + go.GetComponent<Image>().fillAmount.ToString("F2", CultureInfo.InvariantCulture) + ", alpha " + go.GetComponent<Image>().color.a.ToString("F2", CultureInfo.InvariantCulture);
            if (go.GetComponent<GUITexture>() != null) line += ", alpha " + go.GetComponent<GUITexture>().color.a.ToString("F2", CultureInfo.InvariantCulture);
            Animation anim = go.GetComponent<Animation>();
            // Scenes.Model puts the Animation on child 0, so a vehicle's clips are found through
            // its first child.
            if (anim == null && go.transform.childCount > 0) anim = go.transform.GetChild(0).GetComponent<Animation>();
            if (anim != null) line += ", clips playing [" + string.Join(", ", anim.PlayingClips) + "]";
            AudioSource audio = go.GetComponent<AudioSource>();
            if (audio != null) line += ", volume " + audio.volume.ToString("F2", CultureInfo.InvariantCulture) + ", pitch " + audio.pitch.ToString("F2", CultureInfo.InvariantCulture) + ", sound playing " + audio.isPlaying;
            Console.WriteLine(line);
            // Only the first object with the name is printed.
            return;
        }
        Console.WriteLine("no object " + objectName);
    }
}
