/*
 * Tracks the installed parts, fluid levels and temperature of a car's engine, and every frame
 * writes the results into the Car component's torque, brake, volume and drive flags. Start
 * rebuilds the installed parts from the saved flags and conditions in Sys. Update then works out
 * gear, torque, RPM, smoke, overheating, whether the engine can start and whether it is dead.
 * EnterObjects and ExitObjects keep Sys.EngineObjects and Sys.EngineObjectsCondition in step with
 * the part fields, and BrakeEngineParts, BrakeEngineFluids and EngineStart wear parts down at
 * random. Indices 0 to 8 of those Sys arrays hold the single parts, indices from 9 hold the Svechi
 * slots, and hand item IDs 7 to 16 map onto them.
 */
using UnityEngine;
using UnityEngine.Events;

public class EngineScript : MonoBehaviour
{
    /// <summary>
    /// The car this engine drives. Start copies Sys from it, so it must be assigned before Start
    /// runs.
    /// </summary>
    public СarEngineScript Car; 
    public SystemScript Sys;
    /// <summary>
    /// Update reads whether its ActionSound[0] and ActionSound[1] are playing to raise EngineRPM
    /// and to decide when RPM drops to zero.
    /// </summary>
    public ActionScript CarStartKeys;
    public GameObject Generator;
    public GameObject Starter;
    public GameObject Carburator;
    public GameObject CarburatorFilter;
    public GameObject Pompa;
    /// <summary>
    /// Installed Svechi by slot, with null marking an empty slot. Slot a is saved at Sys index a +
    /// 9.
    /// </summary>
    public GameObject[] Svechi;
    public GameObject Battary;
    public GameObject Exhaust;
    public GameObject Distributor;
    public GameObject Belt;

    /// <summary>
    /// One wire object per Svechi slot. Update shows the first four only while a Distributor is
    /// present and the matching slot is filled.
    /// </summary>
    public GameObject[] Wires;
    /// <summary>
    /// Index 0 and index 1 are the two exhaust smoke objects, chosen by BlackSmoke. Index 2 holds
    /// the ParticleSystem that plays while TempIsHigh is set.
    /// </summary>
    public GameObject[] ParticleSmoke;

    /// <summary>
    /// Level indicator objects. Start and CheckWaters light up to five of them, one for every two
    /// units of AntiFreezeValue.
    /// </summary>
    public GameObject[] AntiFreeze;
    /// <summary>
    /// This default is overwritten in Start by the saved Sys.EngineAntiFreeze.
    /// </summary>
    public int AntiFreezeValue = 5;
    /// <summary>
    /// Level indicator objects, one per unit of BrakeWaterValue, up to five.
    /// </summary>
    public GameObject[] BrakeWater;
    public int BrakeWaterValue = 5;

    /// <summary>
    /// Rises by one unit per second while driving without cooling. At 95 TempIsHigh is set, and the
    /// value then falls back to 85.
    /// </summary>
    public float EngineTemp;

    public int OilValue;

    /// <summary>
    /// Number of Svechi that count as working. Exactly 3 lets the engine run with the WorkOnce cut
    /// cycle, 4 runs it normally, and fewer than 3 blocks starting.
    /// </summary>
    public int SvechiAmount;

    /// <summary>
    /// Torque for gears 1 to 3, indexed CurrentTransfer - 1.
    /// </summary>
    public int[] EngineTorque;
    /// <summary>
    /// Used instead of EngineTorque when oil is empty, the Carburator is missing, or its condition
    /// is 25 or less.
    /// </summary>
    public int[] EngineTorqueDefect;

    /// <summary>
    /// Index 0 applies while any brake fluid is left, index 1 when BrakeWaterValue is 0.
    /// </summary>
    public int[] EngineBrake;

    /// <summary>
    /// Idle RPM floor while the car stands and the engine runs.
    /// </summary>
    public int EngineRPMStand;

    public int EngineRPM;
    /// <summary>
    /// Gear from 1 to 3, chosen from car speed in Update. It also selects the speed-to-RPM ratio.
    /// </summary>
    public int CurrentTransfer;

    public bool Energy;

    public bool StarterCanStart;
    public bool EngineCanStart;
    /// <summary>
    /// Set when exactly three Svechi are present. Update then keeps cutting torque for a short
    /// window in a repeating cycle.
    /// </summary>
    public bool WorkOnce;

    public bool BlackSmoke;

    public bool TempIsHigh;

    public bool EngineIsDead;

    public bool CarIsDriven;

    /// <summary>
    /// Placement markers indexed like Sys slots 0 to 8. They are also spawn points in Start and are
    /// shown by CheckPlayerHand.
    /// </summary>
    public GameObject[] FantomObject;
    /// <summary>
    /// One placement marker per Svechi slot. EnterObjects matches against them to find the slot
    /// being filled.
    /// </summary>
    public GameObject[] FantomSvechi;

    /// <summary>
    /// Index of the FantomObject marker last shown, so it can be hidden when the hand item changes.
    /// </summary>
    public int currentFantom;

    /// <summary>
    /// Part prefabs indexed by Sys slot. Index 9 is the single prefab used for all Svechi slots.
    /// </summary>
    public GameObject[] AllObjects;

    /// <summary>
    /// Timer drives part wear every 60 s of driving, Timer2 drives fluid loss every 120 s, and
    /// WorkOnceTimer cycles between about 0.01 and 0.25 s.
    /// </summary>
    public float Timer;
    public float Timer2;
    public float WorkOnceTimer;

    void Start()
    {
        // Sys must be taken from Car before the loop below reads the saved slot arrays.
        Sys = Car.Sys;
        // Stopped at start so the overheat smoke appears only once EngineTemp reaches 95.
        ParticleSmoke[2].GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
        // Every saved slot flagged 1 is rebuilt as a live object at its marker, with its saved
        // condition.
        for (int a = 0; a < Sys.EngineObjects.Length; a++)
        {
            if (Sys.EngineObjects[a] == 1)
            {
                // Indices above 8 are Svechi slots: index 9 fills Svechi[0] and index 12 fills
                // Svechi[3].
                if (a > 8)
                {
                    GameObject NewSvechi = Instantiate(AllObjects[9], FantomSvechi[a - 9].transform);
                    // Physics is turned off and the collider made a trigger, so the part stays
                    // fixed on the engine but can still be detected.
                    NewSvechi.GetComponent<Rigidbody>().useGravity = false;
                    NewSvechi.GetComponent<Rigidbody>().isKinematic = true;
                    NewSvechi.GetComponent<BoxCollider>().isTrigger = true;
                    // Parenting to the marker and zeroing the local pose places the part exactly
                    // on it. Reparenting to the engine afterwards keeps the part visible when
                    // CheckPlayerHand deactivates the marker.
                    NewSvechi.transform.parent = FantomSvechi[a - 9].transform;
                    NewSvechi.transform.localPosition = Vector3.zero;
                    NewSvechi.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    NewSvechi.transform.parent = gameObject.transform;
                    NewSvechi.GetComponent<ItemPropertyScript>().OnCar = true;
                    NewSvechi.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                    NewSvechi.GetComponent<ItemPropertyScript>().PositionIndex = a - 9;
                    Svechi[a - 9] = NewSvechi;
                }
                else
                {
                    // For slots 0 to 8 the steps are the same, and only the field that receives
                    // the object differs. The index also picks the prefab and the marker.
                    GameObject Item = null;
                    if (a == 0)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Pompa = Item;
                    }
                    if (a == 1)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Battary = Item;
                    }
                    if (a == 2)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Carburator = Item;
                    }
                    if (a == 3)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Starter = Item;
                    }
                    if (a == 4)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        CarburatorFilter = Item;
                    }
                    if (a == 5)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Generator = Item;
                    }
                    if (a == 6)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Belt = Item;
                    }
                    if (a == 7)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Exhaust = Item;
                    }
                    if (a == 8)
                    {
                        Item = Instantiate(AllObjects[a], FantomObject[a].transform);
                        Item.GetComponent<ItemPropertyScript>().Condition = Sys.EngineObjectsCondition[a];
                        Distributor = Item;
                    }
                    if (Item != null)
                    {
                        Item.GetComponent<Rigidbody>().useGravity = false;
                        Item.GetComponent<Rigidbody>().isKinematic = true;
                        Item.GetComponent<BoxCollider>().isTrigger = true;
                        Item.transform.parent = FantomObject[a].transform;
                        Item.transform.localPosition = Vector3.zero;
                        Item.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                        Item.transform.parent = gameObject.transform;
                        Item.GetComponent<ItemPropertyScript>().OnCar = true;
                    }
                }
            }
        }
        // This count includes Svechi whose condition is 0. The CheckSvechi call at the end
        // recounts only those above 0.
        for (int a = 0; a < Svechi.Length; a++)
        {
            if (Svechi[a] != null)
            {
                SvechiAmount++;
            }
        }
        // Fluid levels come from saved state and overwrite the inspector defaults.
        OilValue = Sys.EngineOil;
        AntiFreezeValue = Sys.EngineAntiFreeze;
        BrakeWaterValue = Sys.EngineBrakeWater;
        // Each indicator stands for two units, rounded up: 7 lights four objects and 1 lights one.
        // At 0 or above 10 nothing is switched on here, and objects are never switched off, so
        // their starting state comes from the scene.
        if (AntiFreezeValue == 2 || AntiFreezeValue == 1)
        {
            AntiFreeze[0].SetActive(true);
        }
        if (AntiFreezeValue == 4 || AntiFreezeValue == 3)
        {
            AntiFreeze[0].SetActive(true);
            AntiFreeze[1].SetActive(true);
        }
        if (AntiFreezeValue == 6 || AntiFreezeValue == 5)
        {
            AntiFreeze[0].SetActive(true);
            AntiFreeze[1].SetActive(true);
            AntiFreeze[2].SetActive(true);
        }
        if (AntiFreezeValue == 8 || AntiFreezeValue == 7)
        {
            AntiFreeze[0].SetActive(true);
            AntiFreeze[1].SetActive(true);
            AntiFreeze[2].SetActive(true);
            AntiFreeze[3].SetActive(true);
        }
        if(AntiFreezeValue==9 || AntiFreezeValue == 10)
        {
            AntiFreeze[0].SetActive(true);
            AntiFreeze[1].SetActive(true);
            AntiFreeze[2].SetActive(true);
            AntiFreeze[3].SetActive(true);
            AntiFreeze[4].SetActive(true);
        }
        // One indicator per unit. A value of 0 or above 5 switches nothing on.
        if (BrakeWaterValue == 1)
        {
            BrakeWater[0].SetActive(true);
        }
        if (BrakeWaterValue == 2)
        {
            BrakeWater[0].SetActive(true);
            BrakeWater[1].SetActive(true);
        }
        if (BrakeWaterValue == 3)
        {
            BrakeWater[0].SetActive(true);
            BrakeWater[1].SetActive(true);
            BrakeWater[2].SetActive(true);
        }
        if (BrakeWaterValue == 4)
        {
            BrakeWater[0].SetActive(true);
            BrakeWater[1].SetActive(true);
            BrakeWater[2].SetActive(true);
            BrakeWater[3].SetActive(true);
        }
        if(BrakeWaterValue == 5)
        {
            BrakeWater[0].SetActive(true);
            BrakeWater[1].SetActive(true);
            BrakeWater[2].SetActive(true);
            BrakeWater[3].SetActive(true);
            BrakeWater[4].SetActive(true);
        }
        // CheckEngine runs before CheckSvechi, so it sees the count from the loop above, which
        // includes worn-out Svechi.
        CheckEngine();
        CheckSvechi();
    }

    void Update()
    {
        // Gear and torque are chosen only outside the WorkOnce cut window. Speeds from 10 to 15
        // and from 20 to 25 match no branch, so the previous gear and torque stay: accelerating
        // from 12 to 17 keeps gear 1 until speed reaches 15.
        if(WorkOnceTimer <= 0.2f)
        {
            // The healthy torque table needs oil above 0 and a Carburator with condition above 25.
            // Otherwise the defect table is used with the same speed bands.
            if (OilValue > 0 && Carburator != null && Carburator.GetComponent<ItemPropertyScript>().Condition > 25)
            {
                if (Car.car_Speed < 10f)
                {
                    CurrentTransfer = 1;
                    Car.car_TorqueMax = EngineTorque[0];
                }
                if (Car.car_Speed >= 15f && Car.car_Speed < 20f)
                {
                    CurrentTransfer = 2;
                    Car.car_TorqueMax = EngineTorque[1];
                }
                if (Car.car_Speed >= 25f)
                {
                    CurrentTransfer = 3;
                    Car.car_TorqueMax = EngineTorque[2];
                }
            }
            else
            {
                if (Car.car_Speed < 10f)
                {
                    CurrentTransfer = 1;
                    Car.car_TorqueMax = EngineTorqueDefect[0];
                }
                if (Car.car_Speed >= 15f && Car.car_Speed < 20f)
                {
                    CurrentTransfer = 2;
                    Car.car_TorqueMax = EngineTorqueDefect[1];
                }
                if (Car.car_Speed >= 25f)
                {
                    CurrentTransfer = 3;
                    Car.car_TorqueMax = EngineTorqueDefect[2];
                }
            }
        }
        // Rough running cycle: between 0.2 s and 0.25 s torque is zeroed and drag applied. The
        // timer is then reset to 0.01, so the cycle repeats about every 0.24 s while WorkOnce
        // stays set.
        if(WorkOnce)
        {
            WorkOnceTimer = WorkOnceTimer + Time.deltaTime;
            if (WorkOnceTimer > 0.2f && WorkOnceTimer <= 0.25f)
            {
                Car.car_TorqueMax = 0;
                Car.isDrag = true;
            }
            if (WorkOnceTimer > 0.25f)
            {
                Car.isDrag = false;
                WorkOnceTimer = 0.01f;
            }
        }
        // Brake force depends only on whether any brake fluid remains.
        if (BrakeWaterValue > 0)
        {
            Car.car_BrakeMax = EngineBrake[0];
        }
        if(BrakeWaterValue == 0)
        {
            Car.car_BrakeMax = EngineBrake[1];
        }
        // Energy needs a Battary with condition above 0.
        if (Battary != null && Battary.GetComponent<ItemPropertyScript>().Condition > 0)
        {
            Energy = true;
        }
        else if(Battary == null || Battary.GetComponent<ItemPropertyScript>().Condition == 0)
        {
            Energy = false;
        }

        // The starter needs condition above 0 and Energy, so a drained Battary also blocks it.
        if (Starter != null && Starter.GetComponent<ItemPropertyScript>().Condition > 0 && Energy)
        {
            StarterCanStart = true;
        }
        else if (Starter == null || Starter.GetComponent<ItemPropertyScript>().Condition <= 0 || !Energy)
        {
            StarterCanStart = false;
        }

        // Wires follow the Svechi slots only while a Distributor is present. Without one all four
        // are hidden. Both arrays must hold at least four entries.
        if(Distributor != null)
        {
            if(!Wires[0].activeSelf && Svechi[0] != null)
            {
                Wires[0].SetActive(true);
            }
            if (!Wires[1].activeSelf && Svechi[1] != null)
            {
                Wires[1].SetActive(true);
            }
            if (!Wires[2].activeSelf && Svechi[2] != null)
            {
                Wires[2].SetActive(true);
            }
            if (!Wires[3].activeSelf && Svechi[3] != null)
            {
                Wires[3].SetActive(true);
            }
            if (Wires[0].activeSelf && Svechi[0] == null)
            {
                Wires[0].SetActive(false);
            }
            if (Wires[1].activeSelf && Svechi[1] == null)
            {
                Wires[1].SetActive(false);
            }
            if (Wires[2].activeSelf && Svechi[2] == null)
            {
                Wires[2].SetActive(false);
            }
            if (Wires[3].activeSelf && Svechi[3] == null)
            {
                Wires[3].SetActive(false);
            }
        }
        else
        {
            Wires[0].SetActive(false);
            Wires[1].SetActive(false);
            Wires[2].SetActive(false);
            Wires[3].SetActive(false);
        }

        // Crossing 95 starts the overheat smoke once and sets TempIsHigh, and CheckEngine then
        // blocks starting. Cooling at 0.17 per second brings 95 down to 85 in about 59 s, where
        // the smoke stops and CheckEngine runs again.
        if(EngineTemp >= 95f && !TempIsHigh)
        {
            ParticleSmoke[2].GetComponent<ParticleSystem>().Play();
            TempIsHigh = true;
            CheckEngine();
        }
        // Since && binds tighter than ||, the engine also cools above 85 whenever the car is not
        // being driven, even without overheating.
        if(EngineTemp > 85f && TempIsHigh || EngineTemp > 85f && !Car.isDrive)
        {
            EngineTemp = EngineTemp - Time.deltaTime * 0.17f;
        }
        if(EngineTemp <= 85f && TempIsHigh)
        {
            ParticleSmoke[2].GetComponent<ParticleSystem>().Stop(true, ParticleSystemStopBehavior.StopEmitting);
            TempIsHigh = false;
            CheckEngine();
        }

        // Heat builds when cooling is lacking: no Pompa, Pompa condition 0 or less, no antifreeze,
        // or no Belt. The rise is one unit per second while driving, stopping at 95, where the
        // overheat branch takes over.
        if(Pompa == null || (Pompa != null && Pompa.GetComponent<ItemPropertyScript>().Condition <= 0 || (AntiFreezeValue <= 0 || Belt == null)))
        {
            if (EngineTemp <= 95f && !TempIsHigh && Car.isDrive)
            {
                EngineTemp = EngineTemp + Time.deltaTime;
            }
        }

        // At speeds up to 20, a pitch of more than 10 degrees either way (euler x between 10 and
        // 90 or between 270 and 350) forces torque to 300. This overrides the gear torque set
        // earlier in the same frame.
        if (Car.car_Speed <= 20f)
        {
            if((Car.gameObject.transform.rotation.eulerAngles.x <= 350 && Car.gameObject.transform.rotation.eulerAngles.x > 270f) || (Car.gameObject.transform.rotation.eulerAngles.x >= 10 && Car.gameObject.transform.rotation.eulerAngles.x < 90f))
            {
                Car.car_TorqueMax = 300;
            }
        }

        // Both rises are per frame, not per second. ActionSound[1] lifts RPM toward 300, and
        // ActionSound[0] lifts it toward EngineRPMStand.
        if(EngineRPM < 300 && CarStartKeys.ActionSound[1].isPlaying)
        {
            EngineRPM = EngineRPM + 15;
        }
        if (EngineRPM < EngineRPMStand && CarStartKeys.ActionSound[0].isPlaying)
        {
            EngineRPM = EngineRPM + 20;
            
        }
        // Once the car has been driven and ActionSound[0] is silent, RPM is simulated. A standing
        // car idles, revs or stumbles; a moving car takes RPM from speed and gear.
        if(CarIsDriven && !CarStartKeys.ActionSound[0].isPlaying)
        {
            if (Car.car_Speed < 1f)
            {
                // With WorkOnce, RPM swings instead of holding idle. It rises 40 per frame up to
                // 400 before the cut and falls 40 per frame during the cut, never below 200.
                if(WorkOnce)
                {
                    if (WorkOnceTimer == 0)
                    {
                        EngineRPM = 300;
                    }
                    if(EngineRPM < 200)
                    {
                        EngineRPM = 200;
                    }
                    if(WorkOnceTimer <= 0.2f && EngineRPM < 400)
                    {
                        EngineRPM = EngineRPM + 40;
                    }
                    if(WorkOnceTimer > 0.2f)
                    {
                        EngineRPM = EngineRPM - 40;
                    }
                }
                else if(Car.isAcceleration || Car.car_AccelerationValue == 1 || Car.car_AccelerationValue == -1)
                {
                    // With throttle, RPM climbs 20 per frame. At 4000 or above it drops by 200, so
                    // it hovers just under 4000 and never below idle.
                    if(EngineRPM < 4000)
                    {
                        EngineRPM = EngineRPM + 20;
                    }
                    else
                    {
                        EngineRPM = EngineRPM - 200;
                    }
                    if (EngineRPM < EngineRPMStand)
                    {
                        EngineRPM = EngineRPMStand;
                    }
                }
                else
                {
                    // Without throttle, RPM falls 20 per frame to idle and is clamped there.
                    if(EngineRPM > EngineRPMStand)
                    {
                        EngineRPM = EngineRPM - 20;
                    }
                    if (EngineRPM < EngineRPMStand)
                    {
                        EngineRPM = EngineRPMStand;
                    }
                }
            }
            else
            {
                // RPM is proportional to speed with factors 200, 120 and 75 for gears 1 to 3. For
                // example, speed 20 in gear 2 gives 2400.
                if (CurrentTransfer == 1)
                {
                    EngineRPM = Mathf.RoundToInt(Car.car_Speed * 200);
                }
                if (CurrentTransfer == 2)
                {
                    EngineRPM = Mathf.RoundToInt(Car.car_Speed * 120);
                }
                if (CurrentTransfer == 3)
                {
                    EngineRPM = Mathf.RoundToInt(Car.car_Speed * 75);
                }
            }
        }
        // Both sounds silent and the car not driven means the engine is off.
        if(!CarStartKeys.ActionSound[0].isPlaying && !CarStartKeys.ActionSound[1].isPlaying && !CarIsDriven)
        {
            EngineRPM = 0;
        }

        // BlackSmoke follows whether the CarburatorFilter is installed. It is read only when
        // driving starts, so a filter change while driving shows at the next start.
        if(CarburatorFilter == null && !BlackSmoke)
        {
            BlackSmoke = true;
        }else
        if(CarburatorFilter != null && BlackSmoke)
        {
            BlackSmoke = false;
        }

        // CarIsDriven records the transition, so the smoke is switched on once per start and off
        // once per stop.
        if (Car.isDrive && !CarIsDriven)
        {
            if (BlackSmoke)
            {
                ParticleSmoke[1].SetActive(true);
            }
            else
            {
                ParticleSmoke[0].SetActive(true);
            }
            CarIsDriven = true;
        }
        if(!Car.isDrive && CarIsDriven)
        {
            ParticleSmoke[0].SetActive(false);
            ParticleSmoke[1].SetActive(false);
            CarIsDriven = false;
        }
        // A missing exhaust or one with condition 0 or less selects MaxVolume[1]. A working one
        // selects MaxVolume[0].
        if(Exhaust == null)
        {
            Car.MaxVolumeSet = Car.MaxVolume[1];
        }
        else if(Exhaust.GetComponent<ItemPropertyScript>().Condition <= 0)
        {
            Car.MaxVolumeSet = Car.MaxVolume[1];
        }
        else
        {
            Car.MaxVolumeSet = Car.MaxVolume[0];
        }
        if (Car.isDrive)
        {
            Timer = Timer + Time.deltaTime; // Раз в минуту +- шанс вывести определённую часть ДВС из строя
            Timer2 = Timer2 + Time.deltaTime; // Раз в две минуты для жидкостей
            // Random.Range with int bounds excludes the maximum, so the roll is 0 to 5.
            // BrakeEngineParts handles 0 to 4, so a roll of 5 wears nothing.
            if (Timer > 60)
            {
                int ch = Random.Range(0, 6);
                BrakeEngineParts(ch);
                Timer = 0;
                Debug.Log("Parts" + ch);
            }
            if (Timer2 > 120)
            {
                // The roll is 0 to 4, but BrakeEngineFluids handles only 0 to 2, so three times in
                // five a fluid drops.
                int ch = Random.Range(0, 5);
                BrakeEngineFluids(ch);
                Timer2 = 0;
                Debug.Log("Fluid" + ch);
            }
        }
        // The engine is dead when a Carburator, Distributor, Generator or Belt is missing or when
        // fewer than three Svechi work. Condition 0 or less on the first three also kills it. Belt
        // condition is not checked, because BrakeEngineParts destroys the Belt at 0.
        if(Carburator == null || Distributor == null || SvechiAmount < 3 || Generator == null || Belt == null)
        {
            EngineIsDead = true;
        }else if(Carburator != null && Carburator.GetComponent<ItemPropertyScript>().Condition <= 0)
        {
            EngineIsDead = true;
        }
        else if (Distributor != null && Distributor.GetComponent<ItemPropertyScript>().Condition <= 0)
        {
            EngineIsDead = true;
        }
        else if (Generator != null && Generator.GetComponent<ItemPropertyScript>().Condition <= 0)
        {
            EngineIsDead = true;
        }
        else
        {
            EngineIsDead = false;
        }

        // Starting ability is recomputed every frame from Distributor, Carburator and
        // StarterCanStart, using their conditions. While TempIsHigh is set, the flags keep the
        // values CheckEngine gave them when overheating began.
        if (Distributor != null && Carburator != null && StarterCanStart && Distributor.GetComponent<ItemPropertyScript>().Condition > 0 && Carburator.GetComponent<ItemPropertyScript>().Condition > 0)
        {
            if(!TempIsHigh)
            {
                if(SvechiAmount == 3)
                {
                    WorkOnce = true;
                    EngineCanStart = true;
                }
                if (SvechiAmount == 4)
                {
                    WorkOnce = false;
                    WorkOnceTimer = 0;
                    EngineCanStart = true;
                }
                // Losing the third working Svechi also stops a car that is being driven.
                if (SvechiAmount < 3)
                {
                    WorkOnce = false;
                    WorkOnceTimer = 0;
                    EngineCanStart = false;
                    if (Car.isDrive)
                    {
                        Car.isDrive = false;
                    }
                }
            }
        }
        else
        {
            EngineCanStart = false;
        }
    }

    /// <summary>
    /// Each Chance value from 0 to 4 wears a fixed group of parts by one point, copies the new
    /// conditions into Sys.EngineObjectsCondition and saves. Parts already at 0 are skipped, and
    /// any other Chance value changes nothing.
    /// </summary>
    public void BrakeEngineParts(int Chance)
    {
        if (Chance == 0)
        {
            if (Pompa != null && Pompa.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Pompa.GetComponent<ItemPropertyScript>().Condition = Pompa.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[0] = Pompa.GetComponent<ItemPropertyScript>().Condition;
            }
            if (Generator != null && Generator.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Generator.GetComponent<ItemPropertyScript>().Condition = Generator.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[5] = Generator.GetComponent<ItemPropertyScript>().Condition;
            }
            // Svechi slot 0 is stored at Sys index 9, and the other branches follow the same a + 9
            // rule.
            if (Svechi[0] != null && Svechi[0].GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Svechi[0].GetComponent<ItemPropertyScript>().Condition = Svechi[0].GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[9] = Svechi[0].GetComponent<ItemPropertyScript>().Condition;
            }
            if (CarburatorFilter != null && CarburatorFilter.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                CarburatorFilter.GetComponent<ItemPropertyScript>().Condition = CarburatorFilter.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[4] = CarburatorFilter.GetComponent<ItemPropertyScript>().Condition;
            }
            Sys.Save();
        }
        if (Chance == 1)
        {
            if (Carburator != null && Carburator.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Carburator.GetComponent<ItemPropertyScript>().Condition = Carburator.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[2] = Carburator.GetComponent<ItemPropertyScript>().Condition;
            }
            if (Exhaust != null && Exhaust.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Exhaust.GetComponent<ItemPropertyScript>().Condition = Exhaust.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[7] = Exhaust.GetComponent<ItemPropertyScript>().Condition;
            }
            if (Svechi[1] != null && Svechi[1].GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Svechi[1].GetComponent<ItemPropertyScript>().Condition = Svechi[1].GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[10] = Svechi[1].GetComponent<ItemPropertyScript>().Condition;
            }
            Sys.Save();
        }
        if (Chance == 2)
        {
            if (CarburatorFilter != null && CarburatorFilter.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                CarburatorFilter.GetComponent<ItemPropertyScript>().Condition = CarburatorFilter.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[4] = CarburatorFilter.GetComponent<ItemPropertyScript>().Condition;
            }
            // The Belt is lowered without a check above 0. At exactly 0 it is destroyed and its
            // saved flag cleared, so Start will not rebuild it.
            if (Belt != null)
            {
                Belt.GetComponent<ItemPropertyScript>().Condition = Belt.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[6] = Belt.GetComponent<ItemPropertyScript>().Condition;
                if(Belt.GetComponent<ItemPropertyScript>().Condition == 0)
                {
                    Destroy(Belt);
                    Belt = null;
                    Sys.EngineObjects[6] = 0;
                }
            }
            if (Svechi[2] != null && Svechi[2].GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Svechi[2].GetComponent<ItemPropertyScript>().Condition = Svechi[2].GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[11] = Svechi[2].GetComponent<ItemPropertyScript>().Condition;
            }
            Sys.Save();
        }
        if (Chance == 3)
        {
            if (Pompa != null && Pompa.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Pompa.GetComponent<ItemPropertyScript>().Condition = Pompa.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[0] = Pompa.GetComponent<ItemPropertyScript>().Condition;
            }
            if (Belt != null)
            {
                Belt.GetComponent<ItemPropertyScript>().Condition = Belt.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[6] = Belt.GetComponent<ItemPropertyScript>().Condition;
                if (Belt.GetComponent<ItemPropertyScript>().Condition == 0)
                {
                    Destroy(Belt);
                    Belt = null;
                    Sys.EngineObjects[6] = 0;
                }
            }
            if (Svechi[3] != null && Svechi[3].GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Svechi[3].GetComponent<ItemPropertyScript>().Condition = Svechi[3].GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[12] = Svechi[3].GetComponent<ItemPropertyScript>().Condition;
            }
            Sys.Save();
        }
        if (Chance == 4)
        {
            if (CarburatorFilter != null && CarburatorFilter.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                CarburatorFilter.GetComponent<ItemPropertyScript>().Condition = CarburatorFilter.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[4] = CarburatorFilter.GetComponent<ItemPropertyScript>().Condition;
            }
            if (Carburator != null && Carburator.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Carburator.GetComponent<ItemPropertyScript>().Condition = Carburator.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[2] = Carburator.GetComponent<ItemPropertyScript>().Condition;
            }
            if (Distributor != null && Distributor.GetComponent<ItemPropertyScript>().Condition > 0)
            {
                Distributor.GetComponent<ItemPropertyScript>().Condition = Distributor.GetComponent<ItemPropertyScript>().Condition - 1;
                Sys.EngineObjectsCondition[8] = Distributor.GetComponent<ItemPropertyScript>().Condition;
            }
            Sys.Save();
        }
    }
    /// <summary>
    /// Lowers one fluid by a unit, never below 0, and copies it into Sys. Oil has no indicator, so
    /// only the other two refresh their objects. Unlike BrakeEngineParts, this method does not call
    /// Sys.Save.
    /// </summary>
    public void BrakeEngineFluids(int Chance)
    {
        if(Chance == 0 && AntiFreezeValue > 0)
        {
            AntiFreezeValue = AntiFreezeValue - 1;
            Sys.EngineAntiFreeze = AntiFreezeValue;
            CheckWaters(1);
        }
        if (Chance == 1 && BrakeWaterValue > 0)
        {
            BrakeWaterValue = BrakeWaterValue - 1;
            Sys.EngineBrakeWater = BrakeWaterValue;
            CheckWaters(0);
        }
        if (Chance == 2 && OilValue > 0)
        {
            OilValue = OilValue - 1;
            Sys.EngineOil = OilValue;
        }
    }

    /// <summary>
    /// Shows placement markers for the item in the player's hand. ID 14 lights a marker at every
    /// empty Svechi slot. IDs 7 to 13 use FantomObject[ID - 7], so 7 gives 0 and 13 gives 6. IDs 15
    /// and 16 use ID - 8, giving 7 and 8, which skips 14.
    /// </summary>
    public void CheckPlayerHand()
    {
        int ID = Car.Player.HandItemID;
        if(ID >= 7 && ID <= 16)
        {
            if(ID == 14)
            {
                if(Svechi[0] == null)
                {
                    FantomSvechi[0].SetActive(true);
                }
                if (Svechi[1] == null)
                {
                    FantomSvechi[1].SetActive(true);
                }
                if (Svechi[2] == null)
                {
                    FantomSvechi[2].SetActive(true);
                }
                if (Svechi[3] == null)
                {
                    FantomSvechi[3].SetActive(true);
                }
            }
            else if((ID == 7 && Pompa == null) || (ID == 8 && Battary == null) || (ID == 9 && Carburator == null) || 
                (ID == 10 && Starter == null) || (ID == 11 && Carburator != null && CarburatorFilter == null) || (ID == 12 && Generator == null) || 
                (ID == 13 && Belt == null && Pompa != null && Generator != null) || (ID == 15 && Exhaust == null) || ID == 16 && Distributor == null)
            {
                if (ID == 16 || ID == 15)
                {
                    // The previously shown marker is hidden first, so only one part marker is
                    // visible at a time.
                    FantomObject[currentFantom].SetActive(false);
                    FantomObject[ID - 8].SetActive(true);
                    currentFantom = ID - 8;
                }
                else
                {
                    FantomObject[currentFantom].SetActive(false);
                    FantomObject[ID - 7].SetActive(true);
                    currentFantom = ID - 7;
                }
            }
        }
        else
        {
            // Any item outside 7 to 16 hides the last part marker and all Svechi markers.
            FantomObject[currentFantom].SetActive(false);
            FantomSvechi[0].SetActive(false);
            FantomSvechi[1].SetActive(false);
            FantomSvechi[2].SetActive(false);
            FantomSvechi[3].SetActive(false);
        }
    }

    /// <summary>
    /// Only Svechi with condition above 0 are counted, so a worn-out one counts as missing for
    /// starting and for EngineIsDead.
    /// </summary>
    public void CheckSvechi()
    {
        SvechiAmount = 0;
        for (int a = 0; a < Svechi.Length; a++)
        {
            if (Svechi[a] != null && Svechi[a].GetComponent<ItemPropertyScript>().Condition > 0)
            {
                SvechiAmount++;
            }
        }
    }

    /// <summary>
    /// Records a placed part: it sets the field, marks Sys slot ID - 7 as present (ID - 8 for 15
    /// and 16) with the item's condition, saves, takes ownership of the object and reruns
    /// CheckEngine.
    /// </summary>
    public void EnterObjects(GameObject Object, int ID)
    {
        if(ID == 7)
        {
            Pompa = Object;
            Sys.EngineObjects[0] = 1;
            Sys.EngineObjectsCondition[0] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if(ID == 8)
        {
            Battary = Object;
            Sys.EngineObjects[1] = 1;
            Sys.EngineObjectsCondition[1] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if(ID == 9)
        {
            Carburator = Object;
            Sys.EngineObjects[2] = 1;
            Sys.EngineObjectsCondition[2] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if (ID == 10)
        {
            Starter = Object;
            Sys.EngineObjects[3] = 1;
            Sys.EngineObjectsCondition[3] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if (ID == 11)
        {
            CarburatorFilter = Object;
            Sys.EngineObjects[4] = 1;
            Sys.EngineObjectsCondition[4] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if (ID == 12)
        {
            Generator = Object;
            Sys.EngineObjects[5] = 1;
            Sys.EngineObjectsCondition[5] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if (ID == 13)
        {
            Belt = Object;
            Sys.EngineObjects[6] = 1;
            Sys.EngineObjectsCondition[6] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if (ID == 15)
        {
            Exhaust = Object;
            Sys.EngineObjects[7] = 1;
            Sys.EngineObjectsCondition[7] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        if (ID == 16)
        {
            Distributor = Object;
            Sys.EngineObjects[8] = 1;
            Sys.EngineObjectsCondition[8] = Object.GetComponent<ItemPropertyScript>().Condition;
        }
        // ID == 14 двойной вход
        Sys.Save();
        // Parenting to the engine keeps the part with the engine rather than under the marker it
        // was placed on.
        Object.transform.parent = gameObject.transform;
        CheckEngine();
    }
    /// <summary>
    /// For ID 14, DoubleObject must be one of the FantomSvechi markers, and its index picks the
    /// slot. If it matches none, no slot is filled but the count, save and parenting still run.
    /// </summary>
    public void EnterObjects(GameObject Object, int ID, GameObject DoubleObject)
    {
        if(ID == 14)
        {
            for(int a = 0; a < Svechi.Length; a++)
            {
                if(DoubleObject == FantomSvechi[a])
                {
                    Sys.EngineObjects[a + 9] = 1;
                    Sys.EngineObjectsCondition[a + 9] = Object.GetComponent<ItemPropertyScript>().Condition;
                    Svechi[a] = Object;
                    // PositionIndex is what ExitObjects later uses to clear the right slot.
                    Object.GetComponent<ItemPropertyScript>().PositionIndex = a;
                    break;
                }
            }
            // This count includes worn-out Svechi. The CheckSvechi call below replaces it with the
            // count of those above 0.
            SvechiAmount = 0;
            for (int a = 0; a < Svechi.Length; a++)
            {
                if (Svechi[a] != null)
                {
                    SvechiAmount++;
                }
            }
        }
        CheckSvechi();
        Sys.Save();
        Object.transform.parent = gameObject.transform;
        CheckEngine();
    }
    /// <summary>
    /// Clears the field for the removed part and resets its Sys slot flag and condition to 0. The
    /// GameObject itself is neither moved nor destroyed here.
    /// </summary>
    public void ExitObjects(int ID, ItemPropertyScript Property)
    {
        if (ID == 7)
        {
            Pompa = null;
            Sys.EngineObjects[0] = 0;
            Sys.EngineObjectsCondition[0] = 0;
        }
        if (ID == 8)
        {
            Battary = null;
            Sys.EngineObjects[1] = 0;
            Sys.EngineObjectsCondition[1] = 0;
        }
        if (ID == 9)
        {
            Carburator = null;
            Sys.EngineObjects[2] = 0;
            Sys.EngineObjectsCondition[2] = 0;
        }
        if (ID == 10)
        {
            Starter = null;
            Sys.EngineObjects[3] = 0;
            Sys.EngineObjectsCondition[3] = 0;
        }
        if (ID == 11)
        {
            CarburatorFilter = null;
            Sys.EngineObjects[4] = 0;
            Sys.EngineObjectsCondition[4] = 0;
        }
        if (ID == 12)
        {
            Generator = null;
            Sys.EngineObjects[5] = 0;
            Sys.EngineObjectsCondition[5] = 0;
        }
        if (ID == 13)
        {
            Belt = null;
            Sys.EngineObjects[6] = 0;
            Sys.EngineObjectsCondition[6] = 0;
        }
        if (ID == 15)
        {
            Exhaust = null;
            Sys.EngineObjects[7] = 0;
            Sys.EngineObjectsCondition[7] = 0;
        }
        if (ID == 16)
        {
            Distributor = null;
            Sys.EngineObjects[8] = 0;
            Sys.EngineObjectsCondition[8] = 0;
        }
        if (ID == 14)
        {
            // The Svechi slot comes from the item's own PositionIndex, not from a search. The
            // decrement is then superseded by the recount in CheckSvechi.
            Svechi[Property.PositionIndex] = null;
            Sys.EngineObjects[Property.PositionIndex + 9] = 0;
            Sys.EngineObjectsCondition[Property.PositionIndex + 9] = 0;
            SvechiAmount = SvechiAmount - 1;
        }
        CheckSvechi();
        Sys.Save();
    }

    /// <summary>
    /// ID 0 refreshes the brake fluid indicators and ID 1 the antifreeze ones, using the same level
    /// rules as Start. All objects are hidden first, so a falling level switches indicators off.
    /// </summary>
    public void CheckWaters(int ID)
    {
        if (ID == 0)
        {
            for (int a = 0; a < BrakeWater.Length; a++)
            {
                BrakeWater[a].SetActive(false);
            }
            if (BrakeWaterValue == 1)
            {
                BrakeWater[0].SetActive(true);
            }
            if (BrakeWaterValue == 2)
            {
                BrakeWater[0].SetActive(true);
                BrakeWater[1].SetActive(true);
            }
            if (BrakeWaterValue == 3)
            {
                BrakeWater[0].SetActive(true);
                BrakeWater[1].SetActive(true);
                BrakeWater[2].SetActive(true);
            }
            if (BrakeWaterValue == 4)
            {
                BrakeWater[0].SetActive(true);
                BrakeWater[1].SetActive(true);
                BrakeWater[2].SetActive(true);
                BrakeWater[3].SetActive(true);
            }
            if (BrakeWaterValue == 5)
            {
                BrakeWater[0].SetActive(true);
                BrakeWater[1].SetActive(true);
                BrakeWater[2].SetActive(true);
                BrakeWater[3].SetActive(true);
                BrakeWater[4].SetActive(true);
            }
        }
        if (ID == 1)
        {
            for (int a = 0; a < AntiFreeze.Length; a++)
            {
                AntiFreeze[a].SetActive(false);
            }
            if (AntiFreezeValue == 2 || AntiFreezeValue == 1)
            {
                AntiFreeze[0].SetActive(true);
            }
            if (AntiFreezeValue == 4 || AntiFreezeValue == 3)
            {
                AntiFreeze[0].SetActive(true);
                AntiFreeze[1].SetActive(true);
            }
            if (AntiFreezeValue == 6 || AntiFreezeValue == 5)
            {
                AntiFreeze[0].SetActive(true);
                AntiFreeze[1].SetActive(true);
                AntiFreeze[2].SetActive(true);
            }
            if (AntiFreezeValue == 8 || AntiFreezeValue == 7)
            {
                AntiFreeze[0].SetActive(true);
                AntiFreeze[1].SetActive(true);
                AntiFreeze[2].SetActive(true);
                AntiFreeze[3].SetActive(true);
            }
            if (AntiFreezeValue == 9 || AntiFreezeValue == 10)
            {
                AntiFreeze[0].SetActive(true);
                AntiFreeze[1].SetActive(true);
                AntiFreeze[2].SetActive(true);
                AntiFreeze[3].SetActive(true);
                AntiFreeze[4].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Sets WorkOnce and EngineCanStart from the presence of Starter, Distributor, Battary and
    /// Carburator and from SvechiAmount, ignoring part conditions. If any of those parts is
    /// missing, the flags are left as they were.
    /// </summary>
    public void CheckEngine()
    {
        if (Starter != null && Distributor != null && Battary != null && Carburator != null)
        {
            if (!TempIsHigh)
            {
                if (SvechiAmount == 3)
                {
                    WorkOnce = true;
                    EngineCanStart = true;
                }
                if (SvechiAmount == 4)
                {
                    WorkOnce = false;
                    EngineCanStart = true;
                }
                if (SvechiAmount < 3)
                {
                    WorkOnce = false;
                    EngineCanStart = false;
                }
            }
            else
            {
                EngineCanStart = false;
            }

        }
    }

    public void EngineStart()
    {
        // The roll is 0 to 9, so each start has a one-in-ten chance to wear the Starter and the
        // same chance for the Battary. Both must be installed, since they are read without a null
        // check.
        int Wear = Random.Range(0, 10);
        if (Wear == 0)
        {
            Starter.GetComponent<ItemPropertyScript>().Condition = Starter.GetComponent<ItemPropertyScript>().Condition - 1;
            Sys.EngineObjectsCondition[3] = Starter.GetComponent<ItemPropertyScript>().Condition;
            Sys.Save();
        }
        if (Wear == 1)
        {
            Battary.GetComponent<ItemPropertyScript>().Condition = Battary.GetComponent<ItemPropertyScript>().Condition - 1;
            Sys.EngineObjectsCondition[1] = Battary.GetComponent<ItemPropertyScript>().Condition;
            Sys.Save();
        }
    }
}
