// The engine's part: Unity's scene files are not written, so each scene is built here in code,
// wired as the Inspector would wire it, with blank placeholders for art and sound.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene in code for EngineHost, which calls Build through the SceneBuilder hook that
/// Host.Start installs. Each builder creates its objects and fills the public fields their scripts
/// read.
/// </summary>
public static class Scenes
{
    public static void Build(string name)
    {
        if (name == "Scene_start")
        {
            BuildStart();
        }
        else if (name == "Scene_menu")
        {
            // The main menu's own scripts are not among the game's files, so the menu leads
            // straight into the game scene.
            BuildGame();
        }
        else
        {
            // An unknown name throws, so loading a scene that this class does not build fails at
            // once.
            throw new ArgumentException("no scene " + name);
        }
    }

    static void BuildStart()
    {
        // The "Ad" tag is what FuelScript's FindWithTag("Ad") looks up to reach this AdScript.
        GameObject ad = Obj("Ad", tag: "Ad");
        ad.AddComponent<AdScript>();
        EngineHost.MakePrefab(ad);
        ScriptSt splash = Obj("Splash").AddComponent<ScriptSt>();
        splash.Ad = ad;
        splash.Timer = 2f;
    }

    static void BuildGame()
    {
        // The order follows the references. The system comes first because most scripts take it.
        // The car canvas comes before the car and the main canvas, which both read its fields, and
        // the car comes before the fuel station that holds it.
        SystemScript sys = BuildSystem();
        // The Player's box collider lets Host's trigger command use Player as the other side of a
        // contact.
        PlayerScript player = Obj("Player", tag: "Player", position: new Vector3(6, 1, 0)).AddComponent<PlayerScript>();
        player.gameObject.AddComponent<BoxCollider>();
        // Place sets world positions after parenting, so the hand sits 0.5 above and 0.5 along z
        // from the player at (6, 1, 0).
        player.ItemPositionObject = Obj("Hand", player.transform, position: new Vector3(6, 1.5f, 0.5f));

        CarCanvasScript carCanvas = BuildCarCanvas(sys);
        player.CarCanvas = carCanvas;
        player.Can_Bar = new[] { Ui("CanBar", carCanvas.transform) };
        ButtonCarControl buttons = Ui("AxisButtons").AddComponent<ButtonCarControl>();
        buttons.SizeScaleObject = (RectTransform)Ui("AxisLayout", buttons.transform).transform;
        buttons.SizeMaxObjects = new[] { (RectTransform)Ui("AxisShade", buttons.transform).transform };
        GameObject secondWheel = Ui("SecondWheel", position: new Vector3(1000, 200, 0));
        ((RectTransform)secondWheel.transform).sizeDelta = new Vector2(300, 300);
        secondWheel.AddComponent<WheelSteering>().Wheel = (RectTransform)Ui("SecondWheelImage", secondWheel.transform).transform;

        // Needs the player, the car canvas and the axis buttons built above, since it stores all
        // three on the car.
        СarEngineScript car = BuildCar(sys, player, carCanvas, buttons);
        BuildCanvas(sys, player, carCanvas);
        BuildItems();
        BuildTraffic();
        BuildButtons();

        FuelScript station = Obj("FuelStation", position: new Vector3(-20, 0, 0)).AddComponent<FuelScript>();
        station.Car = car;
        station.FuelValue = 30;
        station.FuelNewPrice = 15;
        Obj("House", position: new Vector3(-40, 0, 20)).AddComponent<HouseScript>().Sys = sys;
    }

    /// <summary>The starting values are what the first start saves.</summary>
    static SystemScript BuildSystem()
    {
        // "SystemTag" is the tag that PlayerScript.ResetCarControl uses to find this system.
        SystemScript sys = Obj("System", tag: "SystemTag").AddComponent<SystemScript>();
        sys.MoneyText = Ui("MoneyText", sys.transform).AddComponent<Text>();
        sys.Money = 100;
        sys.GameVersion = 2;
        sys.CarFuel = 20;
        // Arrays are created at their full lengths and zero-filled: three entries for YouTubers,
        // four for the wheels and eight per chest array.
        sys.YouTubers = new int[3];
        sys.WheelSelected = new int[4];
        sys.wheelColor = new Vector3[4];
        sys.bodyColor = new Vector3(1, 1, 1);
        sys.EngineObjects = Enumerable.Repeat(1, 13).ToArray();
        sys.EngineObjectsCondition = Enumerable.Repeat(100, 13).ToArray();
        sys.EngineOil = 5;
        sys.EngineAntiFreeze = 10;
        sys.EngineBrakeWater = 5;
        sys.Sound = 1;
        sys.SteeringWheelBack = 1;
        sys.Sensivity = 0.5f;
        sys.ChestOneItems = new int[8];
        sys.ChestOneCondition = new int[8];
        return sys;
    }

    /// <summary>One set of car controls per control set: wheels in sets 0 and 1, steer keys in 2 and 3.</summary>
    static CarCanvasScript BuildCarCanvas(SystemScript sys)
    {
        CarCanvasScript carCanvas = Ui("CarCanvas").AddComponent<CarCanvasScript>();
        carCanvas.WheelSpeedRatio = 30;
        carCanvas.ScrollObject = new GameObject[4];
        carCanvas.Car_transfer_scroll = new Scrollbar[4];
        carCanvas.Steering = new SteeringWheelScript[2];
        // Four control sets, each with its own container and gear scrollbar starting at value 1.
        // Only set 0 is active when built; PlayerScript.Start later shows the saved set through
        // ResetCarControl.
        for (int i = 0; i < 4; i++)
        {
            carCanvas.ScrollObject[i] = Ui("Controls" + i, carCanvas.transform, active: i == 0);
            carCanvas.Car_transfer_scroll[i] = Ui("GearScroll" + i, carCanvas.ScrollObject[i].transform).AddComponent<Scrollbar>();
            carCanvas.Car_transfer_scroll[i].value = 1;
        }
        // Steering wheels exist only in sets 0 and 1, at x = 200 + 880 × i, so at 200 and 1080.
        // Sets 2 and 3 steer through CarCanvas.WheelAngleInt instead.
        for (int i = 0; i < 2; i++)
        {
            GameObject wheel = Ui("SteeringWheel" + i, carCanvas.ScrollObject[i].transform, position: new Vector3(200 + 880 * i, 200, 0));
            SteeringWheelScript steering = wheel.AddComponent<SteeringWheelScript>();
            steering.Sys = sys;
            steering.joystick = wheel.AddComponent<Image>();
            steering.MaxAngle = 900;
            steering.MoveRatio = 1;
            steering.SteeringBackSpeed = 10;
            carCanvas.Steering[i] = steering;
        }
        return carCanvas;
    }

    static СarEngineScript BuildCar(SystemScript sys, PlayerScript player, CarCanvasScript carCanvas, ButtonCarControl buttons)
    {
        GameObject carObj = Obj("Car", tag: "Vehicle", position: new Vector3(0, 0.5f, 0));
        carObj.AddComponent<Rigidbody>();
        carObj.AddComponent<BoxCollider>().size = new Vector3(2, 1, 4);
        СarEngineScript car = carObj.AddComponent<СarEngineScript>();
        car.Sys = sys;
        car.Player = player;
        car.CarCanvas = carCanvas;
        car.CarButtons = buttons;
        car.Wheels = new WheelCollider[4];
        // Indexes 0 and 1 are the front pair at z = 1.3, and 2 and 3 the rear pair at z = -1.3;
        // even indexes are on the left at x = -0.8. СarEngineScript steers 0 and 1 and drives 2
        // and 3, so this order must be kept.
        for (int i = 0; i < 4; i++)
        {
            car.Wheels[i] = Obj("CarWheel" + i, carObj.transform, position: new Vector3(i % 2 == 0 ? -0.8f : 0.8f, 0.3f, i < 2 ? 1.3f : -1.3f)).AddComponent<WheelCollider>();
        }
        // A 2 s looping clip on the car itself. СarEngineScript plays it while isDrive is true and
        // stops it otherwise.
        car.EngineSound = Sound(carObj, "EngineSound", 2f, true);
        // СarEngineScript compares this with its speed in km/h (velocity × 3.6) and applies torque
        // only below it, so below 90 km/h.
        car.car_SpeedMax = 90;
        // СarEngineScript multiplies its steer value by this, so a steer of 1 turns the front
        // wheels 35 degrees.
        car.car_WheelAngleMax = 35;
        car.MaxVolume = new[] { 0.5f, 1f };

        // The camera rig hangs from the car, so it moves with it. Its scrollbar and toggle sit on
        // the car canvas beside the driving controls.
        CameraScript camera = carObj.AddComponent<CameraScript>();
        camera.ParentCamera = Obj("CameraParent", carObj.transform, position: new Vector3(0, 0.5f, 0));
        camera.MainCamera = Obj("MainCamera", camera.ParentCamera.transform).AddComponent<Camera>();
        camera.CameraScrollbar = Ui("CameraBar", carCanvas.transform).AddComponent<Scrollbar>();
        camera.CameraScrollkey = Ui("CameraToggle", carCanvas.transform).AddComponent<Toggle>();
        camera.cameraDistanceMin = -6;
        camera.cameraHeight = 2.5f;
        camera.cameraAngleRatio = 0.2f;

        // CarBodyScript only forwards CheckPlayerHand, so it needs the engine built here.
        carObj.AddComponent<CarBodyScript>().Engine = BuildEngine(car);
        BuildCargoBed(carObj);
        return car;
    }

    static EngineScript BuildEngine(СarEngineScript car)
    {
        GameObject engineObj = Obj("Engine", car.transform, position: new Vector3(0, 1, 1.2f));
        EngineScript engine = engineObj.AddComponent<EngineScript>();
        engine.Car = car;
        // The four plug sockets start empty.
        engine.Svechi = new GameObject[4];
        // Row places its objects from the parent's world position (0, 1, 1.2) in steps of 0.3
        // along x and 0.2 higher, so Wire2 lands at (0.6, 1.2, 1.2).
        engine.Wires = Row("Wire", 4, engineObj, false);
        engine.ParticleSmoke = new[] { Smoke("Smoke", engineObj, false), Smoke("BlackSmoke", engineObj, false), Smoke("Steam", engineObj, true) };
        engine.AntiFreeze = Row("AntiFreezeLevel", 5, engineObj, false);
        engine.BrakeWater = Row("BrakeWaterLevel", 5, engineObj, false);
        // Each defect torque is half the normal one at the same index: 900 to 450, 700 to 350 and
        // 500 to 250.
        engine.EngineTorque = new[] { 900, 700, 500 };
        engine.EngineTorqueDefect = new[] { 450, 350, 250 };
        engine.EngineBrake = new[] { 1500, 400 };
        engine.EngineRPMStand = 800;
        // The nine ghosts match the first nine parts below, and the four plug ghosts match the
        // four sockets.
        engine.FantomObject = Row("Ghost", 9, engineObj, false);
        engine.FantomSvechi = Row("PlugGhost", 4, engineObj, false);
        // Save slots 0..8, then the plug prefab that every socket shares.
        string[] parts = { "Pump", "Battery", "Carburettor", "Starter", "AirFilter", "Generator", "Belt", "Exhaust", "Distributor", "SparkPlug" };
        // Parallel to parts: each part gets the ItemIndex at the same position, so Battery is 8
        // and SparkPlug 14. These are the values the loose battery and plug in BuildItems also
        // carry.
        int[] itemIndex = { 7, 8, 9, 10, 11, 12, 13, 15, 16, 14 };
        engine.AllObjects = new GameObject[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            // The parts are created loose at the world origin and made prefabs; AllObjects keeps
            // them in parts order.
            engine.AllObjects[i] = Item(parts[i], itemIndex[i], 1, null, Vector3.zero);
            EngineHost.MakePrefab(engine.AllObjects[i]);
        }

        GameObject keyObj = Obj("StartKey", car.transform);
        ActionScript key = keyObj.AddComponent<ActionScript>();
        key.Engine = engine;
        // The order matches ActionScript: index 0 is the 1.5 s engine-start clip and index 1 the
        // 0.5 s starter clip. Neither loops, and each sits on its own child of the key.
        key.ActionSound = new[] { Sound(Obj("EngineStartSound", keyObj.transform), "EngineStart", 1.5f, false), Sound(Obj("StarterSound", keyObj.transform), "Starter", 0.5f, false) };
        engine.CarStartKeys = key;
        return engine;
    }

    /// <summary>Four slots of weight 4, four sub-places each.</summary>
    static void BuildCargoBed(GameObject carObj)
    {
        // The bed sits at world (0, 1.2, -1.5), and its trigger box is 2 by 1 by 2.
        GameObject bed = Obj("CargoBed", carObj.transform, position: new Vector3(0, 1.2f, -1.5f));
        BoxCollider trigger = bed.AddComponent<BoxCollider>();
        trigger.isTrigger = true;
        trigger.size = new Vector3(2, 1, 2);
        ItemLoadScript load = bed.AddComponent<ItemLoadScript>();
        // Room for four quarters in each slot, so the bed fills by weight.
        load.ItemMaxValue = 16;
        // The loose items in BuildItems weigh 4, 2 or 1, so a slot of weight 4 holds one box, two
        // weight-2 items or four bottles.
        load.MaxWeight = 4;
        load.Weight = new int[4];
        load.ItemsInOne = new int[4];
        load.ItemObjects = new GameObject[16];
        // The slot centres form a 2 by 2 grid at ±0.5 in x and z.
        load.ItemPosition = new[] { new Vector3(-0.5f, 0, 0.5f), new Vector3(0.5f, 0, 0.5f), new Vector3(-0.5f, 0, -0.5f), new Vector3(0.5f, 0, -0.5f) };
        // Two sub-place offsets at ±0.25 along x, then four at the corners (±0.25, ±0.25) of a
        // half-unit square.
        load.ItemPositionWeightScale = new[] { new Vector3(0.25f, 0, 0), new Vector3(-0.25f, 0, 0) };
        load.ItemPositionWeightScale2 = new[] { new Vector3(0.25f, 0, 0.25f), new Vector3(-0.25f, 0, 0.25f), new Vector3(0.25f, 0, -0.25f), new Vector3(-0.25f, 0, -0.25f) };
        load.YPosition = Enumerable.Repeat(0.2f, 22).ToArray();
    }

    static void BuildCanvas(SystemScript sys, PlayerScript player, CarCanvasScript carCanvas)
    {
        CanvasScript canvas = Ui("Canvas").AddComponent<CanvasScript>();
        canvas.Sys = sys;
        canvas.Player = player;
        canvas.Steering = carCanvas.Steering[0];
        canvas.Rooms = new GameObject[4];
        // Room 0 starts shown and the others hidden. Room 1 holds the settings controls, and Room
        // 2 holds the three tutorial pages, of which only the first starts shown.
        for (int i = 0; i < 4; i++)
        {
            canvas.Rooms[i] = Ui("Room" + i, canvas.transform, active: i == 0);
        }
        canvas.TutorialRoom = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            canvas.TutorialRoom[i] = Ui("TutorialPage" + i, canvas.Rooms[2].transform, active: i == 0);
        }
        Transform settings = canvas.Rooms[1].transform;
        canvas.SoundBar = Ui("SoundBar", settings).AddComponent<Scrollbar>();
        canvas.RightLeftBar = Ui("RightLeftBar", settings).AddComponent<Scrollbar>();
        canvas.SteeringOrButtonsBar = Ui("SteeringOrButtonsBar", settings).AddComponent<Scrollbar>();
        canvas.SteeringForceBackBar = Ui("SteeringForceBackBar", settings).AddComponent<Scrollbar>();
        canvas.WheelSensetiveDrop = Ui("WheelAngleDrop", settings).AddComponent<Dropdown>();
        canvas.SensivityBar = Ui("SensivityBar", settings).AddComponent<Scrollbar>();
        canvas.Language = Ui("LanguageBar", settings).AddComponent<Scrollbar>();
        canvas.LoadingObject = Ui("Loading", canvas.transform, active: false);
        canvas.Audio = Sound(Ui("Music", canvas.transform), "Music", 120f, true);
        canvas.LogObject = Ui("LogPanel", canvas.transform, active: false);
        canvas.LOG = Ui("LogButton", canvas.transform, active: false);
        canvas.PlayerIcon = (RectTransform)Ui("PlayerIcon", canvas.transform).transform;
        Ui("VideoButton", canvas.Rooms[0].transform).tag = "VideoButton";

        LocalScript local = Obj("Localization").AddComponent<LocalScript>();
        local.Sys = sys;
        // The Russian and English lists pair up by index: the money label first, the settings
        // label second.
        local.TextRu = new[] { Label("MoneyLabelRu", "Деньги"), Label("SettingsLabelRu", "Настройки") };
        local.TextEn = new[] { Label("MoneyLabelEn", "Money"), Label("SettingsLabelEn", "Settings") };
    }

    /// <summary>Loose items by the car: four whole, two halves, four quarters and two engine parts.</summary>
    static void BuildItems()
    {
        // Boxes (index 1, weight 4) line up at x = 3 and bottles (index 2, weight 1) at x = 5,
        // from z = -3 to -6.
        for (int i = 0; i < 4; i++)
        {
            Item("Box" + i, 1, 4, null, new Vector3(3, 0.5f, -3 - i));
            Item("Bottle" + i, 2, 1, null, new Vector3(5, 0.5f, -3 - i));
        }
        Item("Canister", 4, 2, null, new Vector3(4, 0.5f, -3));
        Item("Toolbox", 5, 2, null, new Vector3(4, 0.5f, -4));
        // Set after Item, which starts every item at 100, so this battery starts at 50.
        Item("LooseBattery", 8, 1, null, new Vector3(6, 0.5f, -3)).GetComponent<ItemPropertyScript>().Condition = 50;
        Item("LoosePlug", 14, 1, null, new Vector3(6, 0.5f, -4));
    }

    /// <summary>A traffic car on the ground box, with its path point on the first of four waypoints.</summary>
    static void BuildTraffic()
    {
        // The ground box is 1 thick and centred 0.5 below the origin, so its top face lies at y =
        // 0 across 1000 by 1000.
        GameObject ground = Obj("Ground", tag: "Terrain");
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.center = new Vector3(0, -0.5f, 0);
        groundBox.size = new Vector3(1000, 1, 1000);

        GameObject path = Obj("Path");
        // A 40 by 60 rectangle from x = 40 to 80 and z = -30 to 30.
        Vector3[] corners = { new Vector3(40, 0, 30), new Vector3(80, 0, 30), new Vector3(80, 0, -30), new Vector3(40, 0, -30) };
        for (int i = 0; i < corners.Length; i++)
        {
            Obj("Waypoint" + i, path.transform, position: corners[i]);
        }
        // The path point starts on the first corner, with a trigger collider and the "Point" tag.
        GameObject pointObj = Obj("PathPoint", tag: "Point", position: corners[0]);
        pointObj.AddComponent<BoxCollider>().isTrigger = true;
        PointTraficScript point = pointObj.AddComponent<PointTraficScript>();
        point.PathChildren = path;
        point.PositionPath = new Transform[4];

        // The traffic car stands on the rectangle's x = 40 edge, at z = 0.
        GameObject carObj = Obj("TrafficCar", position: new Vector3(40, 0.4f, 0));
        carObj.AddComponent<Rigidbody>();
        BoxCollider body = carObj.AddComponent<BoxCollider>();
        body.center = new Vector3(0, 0.6f, 0);
        body.size = new Vector3(2, 1, 4);
        TraficCar traffic = carObj.AddComponent<TraficCar>();
        traffic.PointPath = pointObj;
        traffic.LockAt = Obj("LockAt", carObj.transform, position: new Vector3(40, 0.4f, 1));
        // Front and back trigger zones 4 units ahead of and behind the car, each 2 by 1 by 3.
        traffic.ColliderZone_1 = Zone("FrontZone", carObj, new Vector3(40, 0.9f, 4));
        traffic.ColliderZone_2 = Zone("BackZone", carObj, new Vector3(40, 0.9f, -4));
        traffic.WheelCollidersCar = new WheelCollider[4];
        traffic.Wheels = new Transform[4];
        for (int i = 0; i < 4; i++)
        {
            // The wheels sit at the car's x ± 0.8 and z ± 1.3. Their height of 0.4 equals the
            // wheel radius set below.
            GameObject wheel = Obj("TrafficWheel" + i, carObj.transform, position: new Vector3(i % 2 == 0 ? 39.2f : 40.8f, 0.4f, i < 2 ? 1.3f : -1.3f));
            traffic.WheelCollidersCar[i] = wheel.AddComponent<WheelCollider>();
            traffic.WheelCollidersCar[i].radius = 0.4f;
            traffic.Wheels[i] = Obj("TrafficWheelMesh" + i, wheel.transform).transform;
        }
        traffic.WheelRationY = -0.35f;
        traffic.maxTorque = 300;
        traffic.maxBrake = 800;
        traffic.maxSpeedRatio = 8;
        traffic.IsDrive = true;
    }

    static void BuildButtons()
    {
        // All five buttons stand at (1, 1, 1) and differ in ButtonName and texts. Only the
        // steering wheel gets a box collider, and only the door gets an Animator.
        Button("SeatButton", "Seat", "Get out", "Sit down");
        Button("SteeringWheelButton", "SteeringWheel", "Let go", "Take the wheel").AddComponent<BoxCollider>();
        Button("DoorButton", "Door", "Close", "Open").AddComponent<Animator>();
        Button("ItemBoxButton", "Item_Box", "Close the box", "Open the box");
        Button("CarBagButton", "Car_Bag", "Put in the bed", "Nothing to put");
    }

    static GameObject Button(string name, string kind, string activeText, string inactiveText)
    {
        GameObject obj = Obj(name, position: new Vector3(1, 1, 1));
        ButtonColliderScript button = obj.AddComponent<ButtonColliderScript>();
        button.ButtonName = kind;
        button.ButtonTextActive = activeText;
        button.ButtonTextNoActive = inactiveText;
        // The active and inactive state objects are children named after the button, such as
        // DoorButtonActive.
        button.ButtonActive = Obj(name + "Active", obj.transform);
        button.ButtonNoActive = Obj(name + "Inactive", obj.transform);
        return obj;
    }

    static GameObject Item(string name, int itemIndex, int weight, Transform parent, Vector3 position)
    {
        GameObject obj = Obj(name, parent, position: position);
        ItemPropertyScript item = obj.AddComponent<ItemPropertyScript>();
        item.ItemIndex = itemIndex;
        item.WeightIndex = weight;
        item.Condition = 100;
        obj.AddComponent<Rigidbody>();
        // Indexes 2 and 3 get a mesh collider; every other index gets a 0.4 cube box collider.
        if (itemIndex == 2 || itemIndex == 3)
        {
            obj.AddComponent<MeshCollider>();
        }
        else
        {
            obj.AddComponent<BoxCollider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        }
        return obj;
    }

    static CheckCollisionScript Zone(string name, GameObject carObj, Vector3 position)
    {
        GameObject zone = Obj(name, carObj.transform, position: position);
        BoxCollider box = zone.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(2, 1, 3);
        return zone.AddComponent<CheckCollisionScript>();
    }

    static GameObject Smoke(string name, GameObject parent, bool active)
    {
        GameObject obj = Obj(name, parent.transform, active: active);
        obj.AddComponent<ParticleSystem>();
        return obj;
    }

    static GameObject Label(string name, string text)
    {
        GameObject obj = Ui(name);
        obj.AddComponent<Text>().text = text;
        return obj;
    }

    static AudioSource Sound(GameObject obj, string clip, float seconds, bool loop)
    {
        AudioSource audio = obj.AddComponent<AudioSource>();
        // Mono at 44100 Hz, so the sample count is seconds × 44100; a 2 s clip has 88200 samples.
        audio.clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false);
        audio.loop = loop;
        return audio;
    }

    static GameObject[] Row(string name, int count, GameObject parent, bool active) =>
        Enumerable.Range(0, count).Select(i => Obj(name + i, parent.transform, active: active, position: parent.transform.position + new Vector3(0.3f * i, 0.2f, 0))).ToArray();

    static GameObject Obj(string name, Transform parent = null, bool active = true, string tag = null, Vector3? position = null) =>
        Place(new GameObject(name), parent, active, tag, position);

    static GameObject Ui(string name, Transform parent = null, bool active = true, Vector3? position = null) =>
        Place(new GameObject(name, typeof(RectTransform)), parent, active, null, position);

    static GameObject Place(GameObject obj, Transform parent, bool active, string tag, Vector3? position)
    {
        // The parent is set before the position, so a given position is a world one. Without a
        // position, the object sits at its parent's origin, or at the world origin when there is
        // no parent.
        obj.transform.parent = parent;
        if (position.HasValue)
        {
            obj.transform.position = position.Value;
        }
        else
        {
            obj.transform.localPosition = Vector3.zero;
        }
        obj.SetActive(active);
        if (tag != null)
        {
            obj.tag = tag;
        }
        return obj;
    }
}
