// The host's part: registers the Resources and builds each scene in code, with only the objects, names, tags,
// children, layers and Inspector fields that the scripts look up. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Each read goes through Resources.Load with the path under which Register stores the one
    /// GameData instance.
    /// </summary>
    public static GameData Data { get { return (GameData)Resources.Load("GameData"); } }

    public static void Register()
    {
        Engine.RegisterResource("GameData", ScriptableObject.CreateInstance<GameData>());
        // The bullet is built in full before it is registered. RegisterResource then takes it and
        // its behaviours out of the scene, so it gets no messages and only its clones from
        // Instantiate run.
        var bullet = new GameObject("Bullet");
        bullet.AddComponent<BulletBehaviour>()._bulletType = BulletBehaviour.bulletType.MachineGunBullet;
        bullet.AddComponent<Rigidbody>();
        bullet.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.3f);
        Engine.RegisterResource("Bullet", bullet);
        Engine.RegisterResource("Explosion", new GameObject("Explosion"));
        Engine.RegisterResource("MetalImpact", new GameObject("MetalImpact"));
        // Each clip is a 1 s placeholder with no sound.
        foreach (string clip in new[] { "blast", "Bullet hitting metal", "Machine Gun Sound" })
            Engine.RegisterResource(clip, new AudioClip(clip, 1f));
        // The order of these calls fixes the build index, since LoadPending runs scenes[index]:
        // menu 0, race 1, bikerace 2, loading 3, loadingbikerace 4, fade 5.
        Engine.RegisterScene("menu", Menu);
        Engine.RegisterScene("race", Race);
        Engine.RegisterScene("bikerace", BikeRace);
        Engine.RegisterScene("loading", Loading);
        Engine.RegisterScene("loadingbikerace", LoadingBikeRace);
        Engine.RegisterScene("fade", Fade);
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float z = 0, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // The position is set after parenting, at y = 0, so callers pass a child's world x and z,
        // as Model does with its owner's.
        go.transform.position = new Vector3(x, 0, z);
        go.SetActive(active);
        return go;
    }

    static BoxCollider Box(GameObject go, float size, bool trigger = false)
    {
        var box = go.AddComponent<BoxCollider>();
        // This gives a cube with sides of the given size. Callers that need another shape
        // overwrite size or center on the returned collider.
        box.size = new Vector3(size, size, size);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>A closed loop of waypoints from x, z pairs.</summary>
    static GameObject[] Route(string name, params float[] xz)
    {
        var parent = Obj(name).transform;
        // Coordinates come in x, z pairs, so an odd trailing value is dropped. For example, (0,20,
        // 20,20, 20,0, 0,0) gives four points named name_0 to name_3 under a parent named name.
        var points = new GameObject[xz.Length / 2];
        for (int i = 0; i < points.Length; i++) points[i] = Obj(name + "_" + i, parent, xz[2 * i], xz[2 * i + 1]);
        return points;
    }

    static T UI<T>(string name, Transform parent, bool active = true) where T : Component, new()
    {
        // The object is created at the origin and the component is returned, not the object.
        return Obj(name, parent, 0, 0, active).AddComponent<T>();
    }

    /// <summary>Child 0 holds the Animation with the named clips; "boost" and the stunts loop, the lean clips play once.</summary>
    static Animation Model(GameObject owner, params string[] clips)
    {
        // The model is placed at its owner's x and z so that it sits on the vehicle.
        var anim = Obj("Model", owner.transform, owner.transform.position.x, owner.transform.position.z).AddComponent<Animation>();
        foreach (string clip in clips)
            anim.AddClip(clip, clip.StartsWith("stunt") ? 2f : 0.5f, clip.StartsWith("stunt") || clip == "boost" ? WrapMode.Loop : WrapMode.Once);
        return anim;
    }

    /// <summary>
    /// Leans[0] to Leans[3] are left down, right down, left recover and right recover, in that
    /// order.
    /// </summary>
    static readonly string[] Leans = { "Left_H_DownT", "Right_H_DownT", "Left_H_Recover", "Right_H_Recover" };

    static Image HealthBar(GameObject owner)
    {
        // The bar is an Image named "Epower" inside a "Canvas" child of the vehicle, and the Image
        // is returned.
        return UI<Image>("Epower", Obj("Canvas", owner.transform).transform);
    }

    public static void Menu()
    {
        var bike = Obj("MenuBike");
        Model(bike, "stunt 2", "stunt 3", "stunt 4", "stunt 5", Leans[0], Leans[1], Leans[2], Leans[3]);
        Box(bike, 1);
        // The menu bike loops clockwise through (0,20), (20,20), (20,0) and (0,0).
        bike.AddComponent<LiveMenuBike>().waypoints = Route("MenuLoop", 0, 20, 20, 20, 20, 0, 0, 0);
        // The left-turn trigger at (0,15) lies on the leg from (0,0) back to (0,20). The
        // right-turn trigger at (20,10) lies on the leg from (20,20) down to (20,0).
        Box(Obj("LeftTurn", null, 0, 15), 2, true).tag = "L_turn";
        Box(Obj("RightTurn", null, 20, 10), 2, true).tag = "R_turn";
        var cam = Obj("Camera", null, 0, -10).AddComponent<LiveCam>();
        cam.Bike = bike;
        // An empty array gives the camera no rotating points.
        cam.rotatingPts = new GameObject[0];
        // The showroom bike stands at x = 50, clear of the menu loop.
        Obj("Showroom").AddComponent<InputController>().Bike = Obj("ShowroomBike", null, 50, 0);
        var patches = new[] { Obj("Map1"), Obj("Map2"), Obj("Map3") };
        // Every patch gets the same array, so each MapResponse sees all three patches, including
        // itself.
        foreach (GameObject patch in patches) patch.AddComponent<MapResponse>().Patches = patches;
        Obj("Marker").AddComponent<ProjMarker>();
        Obj("Mark");
        Obj("Logo").AddComponent<RotateThis>();
    }

    /// <summary>
    /// The heli starts behind the level's jeeps on a loop along +z; its route passes them within gun range.
    /// Rival bikes ride a lane at x = -5 through an L_turn trigger, an obstacle with a side wall, and an R_turn trigger.
    /// </summary>
    public static void Race()
    {
        var manager = Obj("GameManager").AddComponent<RallyGameManager>();
        // The HUD canvas comes before the vehicles' own "Canvas" children, so GameObject.Find("Canvas") finds it.
        var canvas = Obj("Canvas");
        canvas.tag = "canvas";
        var control = Obj("Control", canvas.transform);
        var power = UI<Image>("power", control.transform);
        var slider = UI<Slider>("Speed", control.transform);
        // The speed slider starts at 0.2.
        slider.value = 0.2f;

        var tracks = new Transform[5];
        // Five parents, Track1 to Track5, under the manager. Each jeep is parented to one of them.
        for (int i = 0; i < 5; i++) tracks[i] = Obj("Track" + (i + 1), manager.transform).transform;
        // Heli loop: (0,100), (40,100), (40,-10), (0,-10). Ground loop: a 30 by 60 rectangle from
        // (0,0). The lane is the same rectangle widened to x = -5 and z = -5.
        float[] heli = { 0, 100, 40, 100, 40, -10, 0, -10 }, ground = { 0, 60, 30, 60, 30, 0, 0, 0 }, lane = { -5, 60, 30, 60, 30, -5, -5, -5 };
        // The five heli routes share coordinates but are separate objects, and so are the five
        // ground routes.
        var ways = manager._waypointsCollection = new RallyGameManager.Waypoints
        {
            heliWay_1 = Route("heliWay_1", heli), heliWay_2 = Route("heliWay_2", heli), heliWay_3n7 = Route("heliWay_3n7", heli),
            heliWay_4n6n9 = Route("heliWay_4n6n9", heli), heliWay_5n8 = Route("heliWay_5n8", heli),
            w_1 = Route("w_1", ground), w_2 = Route("w_2", ground), w_3n7 = Route("w_3n7", ground),
            w_4n6n9 = Route("w_4n6n9", ground), w_5n8 = Route("w_5n8", ground),
        };
        var groundRoutes = new[] { ways.w_1, ways.w_2, ways.w_3n7, ways.w_4n6n9, ways.w_5n8 };

        // This maps each jeep to a track index. Jeeps 1 and 2 share Track3 and w_3n7, and jeeps 3
        // and 4 share Track4 and w_4n6n9.
        int[] jeepTrack = { 0, 2, 2, 3, 3, 4 };
        manager.enemyJeeps = new GameObject[6];
        for (int i = 0; i < 6; i++)
        {
            // Jeeps stand on x = 0 at z = 20, except jeeps 2 and 4 at z = 35. This lies on the
            // heli loop's x = 0 leg.
            var jeep = Obj("Jeep" + i, tracks[jeepTrack[i]], 0, i == 2 || i == 4 ? 35 : 20);
            Box(jeep, 2);
            var ai = jeep.AddComponent<JeepAI>();
            // Only jeep 4 is Jeep_2.
            ai._jeepType = i == 4 ? VehicleType.Jeep_2 : VehicleType.Jeep_1;
            ai.speed = 3;
            ai.waypoints = groundRoutes[jeepTrack[i]];
            HealthBar(jeep);
            // The gun is nested under a "military_jeep_yellow_gun_bottom" child. Both sit at the
            // jeep's x = 0 and z.
            var gun = Obj("Gun", Obj("military_jeep_yellow_gun_bottom", jeep.transform, 0, jeep.transform.position.z).transform, 0, jeep.transform.position.z);
            var spawn = Obj("BulletSpawnPt", gun.transform, 0, jeep.transform.position.z + 1.5f);
            // The spawn point is 1.5 units toward +z from the jeep, and the 180 degree turn about
            // y points its forward toward -z.
            spawn.transform.rotation = Quaternion.Euler(0, 180, 0);
            manager.enemyJeeps[i] = jeep;
        }

        var lanes = new GameObject[5][];
        // Each of the five stages gets its own lane route object with the same coordinates.
        for (int s = 0; s < 5; s++) lanes[s] = Route("BikeLane_Stage" + s, lane);
        // Index 0 is never filled. Bikes go into slots 1 to 4, while ais and detectors use 0 to 3.
        manager.Bikes = new GameObject[5];
        var ais = new BikeAI[4];
        var detectors = new BikeDetector[4];
        for (int i = 1; i <= 4; i++)
        {
            // The bikes start inactive at x = -5, at z = 12, 8, 4 and 0 for Bike1 to Bike4.
            var bike = Obj("Bike" + i, null, -5, 16 - 4 * i, false);
            Model(bike, "boost", Leans[0], Leans[1], Leans[2], Leans[3]);
            Box(bike, 1);
            HealthBar(bike);
            var ai = ais[i - 1] = bike.AddComponent<BikeAI>();
            ai.enabled = false;
            // Bike1 to Bike4 get VehicleType values 0 to 3.
            ai.type = (VehicleType)(i - 1);
            ai._GameData = Data;
            // Both route fields of each stage get the same lane.
            ai.Waypoints1_Stage0 = ai.Waypoints2_Stage0 = lanes[0];
            ai.Waypoints1_Stage1 = ai.Waypoints2_Stage1 = lanes[1];
            ai.Waypoints1_Stage2 = ai.Waypoints2_Stage2 = lanes[2];
            ai.Waypoints1_Stage3 = ai.Waypoints2_Stage3 = lanes[3];
            ai.Waypoints1_Stage4 = ai.Waypoints2_Stage4 = lanes[4];
            var detector = detectors[i - 1] = bike.AddComponent<BikeDetector>();
            detector.enabled = false;
            detector.origSideRay = Obj("SideRay", bike.transform, -5, bike.transform.position.z);
            // The side ray is moved to the bike's position raised 0.35 units.
            detector.origSideRay.transform.position = bike.transform.position + new Vector3(0, 0.35f, 0);
            manager.Bikes[i] = bike;
        }
        // The left-turn trigger at (-5,25) is on the lane's first leg. The right-turn trigger at
        // (10,60) is on its top leg.
        Box(Obj("LeftTurn", null, -5, 25), 2, true).tag = "L_turn";
        Box(Obj("RightTurn", null, 10, 60), 2, true).tag = "R_turn";
        var obstacle = Obj("Obstacle", null, -5, 45);
        obstacle.layer = 13;
        // Raising the center by 0.5 puts the unit box from y = 0 to 1.
        Box(obstacle, 1).center = new Vector3(0, 0.5f, 0);
        var wall = Obj("SideWall", null, -5.6f, 42);
        wall.layer = 15;
        // The wall is 0.4 wide, 2 high and 6 long, spanning x -5.8 to -5.4 and z 39 to 45. It runs
        // just beside the lane and the obstacle at z = 45.
        Box(wall, 1).size = new Vector3(0.4f, 2, 6);

        var car = Obj("Car", null, 30, -5);
        Box(car, 2);
        var carAi = car.AddComponent<CarAI>();
        // The car waits 5 and then moves at speed 6. Its health bar is the Image that HealthBar
        // returns.
        carAi.wait4start = 5;
        carAi.speed = 6;
        carAi.healthBar = HealthBar(car);

        // The player starts at (0,-10), the heli loop's last waypoint.
        var player = manager.Player = Obj("Player", null, 0, -10);
        player.tag = "Player";
        Box(player, 3);
        player.AddComponent<AudioSource>();
        player.AddComponent<Head>();
        var heliMove = player.AddComponent<HeliMovement>();
        heliMove.Gui = control;
        heliMove.speedMeter = slider;
        heliMove.healthBar = power;
        heliMove.health = 100;
        var shooter = Obj("Shooter", player.transform, 0, -10);
        shooter.AddComponent<FPSInputController>();
        shooter.AddComponent<FPSInputControllerMobile>();
        // The weapon is a chain Shooter, FPSmain, Weapon1, and the gun starts with 100 rounds.
        var weapon = Obj("Weapon1", Obj("FPSmain", shooter.transform, 0, -10).transform, 0, -10).AddComponent<Gun>();
        weapon.AmmoIn = 100;
        Obj("Blades", player.transform, 0, -10).AddComponent<RotateBlades>();

        // The Complete panel starts inactive. NextButton is its child, so the button shows only
        // with the panel.
        var complete = Obj("Complete", canvas.transform, 0, 0, false);
        manager._dataContainer = new RallyGameManager.DataContainer
        {
            Weapon = weapon,
            bulletCounter = UI<Text>("Bullets", canvas.transform),
            bikeCounterText = UI<Text>("BikeCounter", canvas.transform),
            jeepCounterText = UI<Text>("JeepCounter", canvas.transform),
            heliCounterText = UI<Text>("HeliCounter", canvas.transform),
            car = car,
            uselessBtns = new[] { Obj("NextButton", complete.transform) },
            healthStore = new[] { Obj("HealthStore", canvas.transform, 0, 0, false) },
            bulletStore = new[] { Obj("BulletStore", canvas.transform, 0, 0, false) },
            fail = Obj("Fail", canvas.transform, 0, 0, false),
            complete = complete,
            pause = Obj("Pause", canvas.transform, 0, 0, false),
            EnemiesAi = ais,
            EnemiesDetector = detectors,
        };
        // The rocket counter, loading panel and GUI controls are manager fields outside
        // DataContainer.
        manager.rocketCount = UI<Text>("Rockets", canvas.transform);
        manager.LoadingPanel = Obj("LoadingPanel", canvas.transform, 0, 0, false);
        manager.guiControls = control;
        manager._gameData = Data;
        manager._machineGunData = new RallyGameManager.MachineGunData();
        var signal = manager.Signal = Obj("Signal");
        signal.AddComponent<AudioSource>();
        signal.AddComponent<SignalSound>();

        // The fail trigger at (40,50) lies on the heli loop's x = 40 leg.
        Box(Obj("FailZone", null, 40, 50), 4, true).tag = "fail";
        Obj("Detector", null, -20, 0).AddComponent<Detector>();
    }

    /// <summary>A square loop of 40 units; the player starts behind its first waypoint and the rivals.</summary>
    public static void BikeRace()
    {
        var manager = Obj("RaceManager").AddComponent<GameManager>();
        manager.gameObject.AddComponent<AudioSource>();
        manager._GameData = Data;
        // The countdown objects are named 3, 2, 1 and Go, kept in that order and all inactive.
        manager.CountDown = new[] { Obj("3", null, 0, 0, false), Obj("2", null, 0, 0, false), Obj("1", null, 0, 0, false), Obj("Go", null, 0, 0, false) };
        // The track is a square loop: (0,40), (40,40), (40,0), (0,0).
        var loop = Route("Track", 0, 40, 40, 40, 40, 0, 0, 0);

        manager.EnemyBikes = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The two rivals start side by side at x = 3 and x = -3, at z = -5.
            var rival = manager.EnemyBikes[i] = Obj("Rival" + (i + 1), null, i == 0 ? 3 : -3, -5);
            Model(rival, "boost", Leans[0], Leans[1], Leans[2], Leans[3]);
            HealthBar(rival);
            var ai = rival.AddComponent<BikeAI>();
            ai.enabled = false;
            ai.type = (VehicleType)i;
            ai._GameData = Data;
            // Only the stage 0 routes are set on the rivals.
            ai.Waypoints1_Stage0 = ai.Waypoints2_Stage0 = loop;
        }

        var canvas = Obj("Canvas");
        canvas.tag = "canvas";
        var control = Obj("Control", canvas.transform);
        UI<Image>("power", control.transform);
        manager.GUI = new[] { control };
        manager.Complete_Panel = Obj("Complete", canvas.transform, 0, 0, false);
        manager.Fail_Panel = Obj("Fail", canvas.transform, 0, 0, false);
        manager.Pause_Panel = Obj("Pause", canvas.transform, 0, 0, false);

        // The player starts at (0,-15), with the first waypoint (0,40) straight ahead along +z.
        var player = manager.Player = Obj("PlayerBike", null, 0, -15);
        player.tag = "Player";
        manager.myAnim = Model(player, "stunt 2", "stunt 3", "stunt 4", "stunt 5");
        // Part0 to Part2 are children of the model at (0,-5).
        for (int i = 0; i < 3; i++) Obj("Part" + i, manager.myAnim.transform, 0, -5);
        Box(player, 1);
        // BikeControl starts disabled, so Host.Ride leaves the bike still until a script enables
        // it.
        player.AddComponent<BikeControl>().enabled = false;
        player.AddComponent<SWS.splineMove>().enabled = false;
        player.AddComponent<AudioSource>();
        var indicator = player.AddComponent<DirectionIndicator>();
        indicator._GameData = Data;
        // The five stage arrays are one shared array of the loop's transforms.
        var points = System.Array.ConvertAll(loop, p => p.transform);
        indicator.stage0Waypoints = indicator.stage1Waypoints = indicator.stage2Waypoints = indicator.stage3Waypoints = indicator.stage4Waypoints = points;
        indicator.FinishLine = new GameObject[5];
        // The five finish lines start inactive.
        for (int i = 0; i < 5; i++) indicator.FinishLine[i] = Obj("FinishLine" + i, null, 0, 0, false);
        indicator.LapsCounter = UI<Text>("Laps", canvas.transform);
        indicator.WronTurn = UI<Image>("WrongWay", canvas.transform);

        var navRival = Obj("NavRival", null, 6, -5);
        Model(navRival, Leans[0], Leans[1]);
        navRival.AddComponent<NavMeshAgent>();
        // NavRival at (6,-5) has the loop as its destinations and carries only the two left-lean
        // clips.
        navRival.AddComponent<EnemyBike>().destinations = loop;

        manager.Cam = Obj("Camera", null, 0, -15);
        manager.Cam.AddComponent<BikeCamera>();
    }

    public static void Loading()
    {
        var loading = Obj("Loading").AddComponent<Loading>();
        loading.Centre = Obj("Centre");
        loading.Cam = Obj("Camera");
        // A null parent makes the bar a root object.
        loading.LoadingImg = UI<Image>("Bar", null);
        loading.LoadingImg.fillAmount = 0;
    }

    public static void LoadingBikeRace()
    {
        Obj("Loading").AddComponent<LoadingBikeRace>().LoadingImg = UI<Image>("Bar", null);
    }

    public static void Fade()
    {
        Obj("Fader").AddComponent<LevelFade>();
    }
}
