/*
 * Drives the game's bus scripts through xUnit facts. Each test first calls Ride, which clears
 * every static field in the scripts' assembly, builds a new BusScene and plays six frames. The
 * test then feeds input through the bus's button methods, Input.axes, Input.acceleration or scene
 * setup, advances game time with Frames or Until, and asserts on speeds, positions, texture names,
 * prefs counters and UI flags. The scripts keep shared static state such as playercontroller
 * flags, so the assembly attribute runs the tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays rides through the example's scene, the host's frame loop and the real scripts.
public class RideTests
{
    /// <summary>
    /// Both fields are replaced on every Ride; bus is the scene's playercontroller, kept for
    /// shorter access.
    /// </summary>
    BusScene scene;
    playercontroller bus;

    // A fresh start of the game: the scripts' static fields as a new process has them, then the
    // scene's first frames.
    void Ride(bool session = true, string level = "day")
    {
        // Every type in the assembly holding playercontroller is reset, so flags left by an
        // earlier test or an earlier Ride in the same test cannot leak in.
        foreach (Type type in typeof(playercontroller).Assembly.GetTypes())
        {
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                // Value types get their zero default through Activator, such as 0 or false, and
                // reference types get null; the counter test shows ObscuredPrefs values survive
                // this reset.
                field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
            }
        }
        scene = new BusScene();
        bus = scene.bus;
        // Both are set before the first frames so the scripts start with this session flag and
        // level name.
        menu_input.isSessionStart = session;
        Application.loadedLevelName = level;
        Frames(6);
    }

    /// <summary>
    /// A count of frames becomes seconds at 60 per second, for example 14 frames run for 0.2333 s.
    /// </summary>
    static void Frames(int count) => Engine.Run(count / 60f);

    // Plays frames until the condition holds, for 5 s at most, and returns the game time it took.
    static float Until(Func<bool> condition)
    {
        float start = Time.time;
        // The condition is checked before each frame, so an already true condition returns 0;
        // after 300 frames the loop stops even if the condition never held.
        for (int frame = 0; frame < 300 && !condition(); frame++)
        {
            Frames(1);
        }
        return Time.time - start;
    }

    // A car just out of reach ahead of the bus at speed 80: the bus hits it on the second frame.
    GameObject Crash()
    {
        bus.speed = 80;
        // The car's meshes and bonuscollider are read back after the hit, so the crash tests keep
        // the returned object.
        GameObject car = scene.AddCar(8.6f, 0);
        Frames(2);
        return car;
    }

    /// <summary>
    /// The tests compare this against "bus" for the undamaged body and "bus_damaged" after a front
    /// crash.
    /// </summary>
    string BodyTexture() => bus.bus_body.renderer.sharedMaterial.mainTexture.name;

    /// <summary>
    /// The tests expect -158 on the first frame at top speed, 0 once the banner has slid in and
    /// -160 when it is hidden.
    /// </summary>
    float BannerOffset() => bus.topspeed_mesh.GetComponent<RectTransform>().offsetMin.x;

    [Fact]
    public void StartCountsTheRideAndNightRidesOnlyOnTheNightLevel()
    {
        // The counters are read before Ride because they outlive the static reset, so only the
        // deltas are asserted.
        float rides = ObscuredPrefs.GetFloat("TotalRideCount"), nights = ObscuredPrefs.GetFloat("NightModeCount");
        Ride(level: "day");
        Assert.Equal(rides + 1, ObscuredPrefs.GetFloat("TotalRideCount"));
        Assert.Equal(nights, ObscuredPrefs.GetFloat("NightModeCount"));
        Ride(level: "night_car");
        Assert.Equal(rides + 2, ObscuredPrefs.GetFloat("TotalRideCount"));
        Assert.Equal(nights + 1, ObscuredPrefs.GetFloat("NightModeCount"));
    }

    [Fact]
    public void ASessionStartsAtTenAndNoSessionStandsStill()
    {
        Ride(session: true);
        Assert.Equal(10, bus.speed);
        Ride(session: false);
        Assert.Equal(0, bus.speed);
    }

    [Fact]
    public void PedalsAndTheVerticalKeyRampInputAndStepTheSpeed()
    {
        Ride();
        bus.acc_btn(1);
        Frames(20);
        Assert.Equal(1, playercontroller.input_accl);
        float speed = bus.speed, z = bus.transform.position.z;
        // Zeroing speedtime restarts the step timer: the speed holds for 14 frames and rises by 3
        // on the 15th, a step every 0.25 s.
        bus.speedtime = 0;
        Frames(14);
        Assert.Equal(speed, bus.speed);
        Frames(1);
        Assert.Equal(speed + 3, bus.speed);
        // The bus moves speed / 2 per second: 14 frames at the old speed plus one at the new, so
        // from 10 to 13 that is 10 / 2 * 14 / 60 + 13 / 2 / 60 = 1.275.
        Assert.Equal(z + speed / 2 * 14 / 60 + bus.speed / 2 / 60, bus.transform.position.z, 3);

        bus.allbtn_up();
        bus.speed = 50;
        // With the pedals released and the cooldown zeroed, 17 frames take the speed from 50 to 48
        // and the input ramp back to 0.
        bus.Cooldowntime = 0;
        Frames(17);
        Assert.Equal(0, playercontroller.input_accl);
        Assert.Equal(48, bus.speed);

        bus.break_btn(1);
        bus.speed = 130;
        // Only changed values are stored, so the assertion checks the order of the braking steps
        // and not their timing.
        List<float> speeds = new List<float> { bus.speed };
        for (int frame = 0; frame < 60; frame++)
        {
            Frames(1);
            if (bus.speed != speeds[speeds.Count - 1])
            {
                speeds.Add(bus.speed);
            }
        }
        Assert.Equal(new float[] { 130, 129, 59, bus.defaultspeed }, speeds);

        Ride();
        // The vertical key follows the pedal's path: 15 frames from a zeroed speedtime take the
        // starting 10 to 13.
        Input.axes["Vertical"] = 1;
        bus.speedtime = 0;
        Frames(15);
        Assert.Equal(13, bus.speed);
        Input.axes["Vertical"] = -1;
        bus.speed = 100;
        bus.Cooldowntime = 0;
        Frames(8);
        // Holding the key down for 8 frames takes the speed from 100 to 30.
        Assert.Equal(30, bus.speed);
    }

    [Fact]
    public void TopSpeedHoldsTheSpeedAndSlidesTheBannerInAndOut()
    {
        Ride();
        // 80 frames let the ride settle before the speed is forced past the top.
        Frames(80);
        Input.axes["Vertical"] = 1;
        // A speed above TopSpeed is clamped within one frame, and the banner shows at offset -158.
        bus.speed = 200;
        Frames(1);
        Assert.Equal(bus.TopSpeed, bus.speed);
        Assert.True(bus.topspeed_mesh.activeInHierarchy);
        Assert.Equal(-158, BannerOffset());
        Frames(100);
        Assert.Equal(bus.TopSpeed, bus.speed);
        Assert.Equal(0, BannerOffset());
        // achievDis grows while the bus stays at top speed and drops back to 0 once the banner
        // hides.
        Assert.True(bus.achievDis > 100);

        Input.axes["Vertical"] = 0;
        // After the key is released the banner stays for 60 frames and is gone by frame 100.
        Frames(60);
        Assert.True(bus.topspeed_mesh.activeInHierarchy);
        Frames(40);
        Assert.False(bus.topspeed_mesh.activeInHierarchy);
        Assert.Equal(-160, BannerOffset());
        Assert.Equal(0, bus.achievDis);
    }

    [Fact]
    public void KeysSteerOnlyInASessionTiltFollowsTheSpeedBandAndTheRearCameraStraightens()
    {
        Ride(session: false);
        bus.speed = 30;
        Input.axes["Horizontal"] = 1;
        Frames(30);
        Assert.Equal(0, bus.transform.position.x);
        // Without a session the horizontal key neither moves the bus nor turns the wheel.
        Assert.Equal(0, scene.steeringWheel.transform.forward.x, 3);

        Ride();
        Input.axes["Horizontal"] = 1;
        Frames(30);
        Assert.True(bus.transform.position.x > 0.1f);
        Assert.True(scene.steeringWheel.transform.forward.x > 0.1f);

        Ride();
        bus.speed = 70;
        Input.acceleration = new Vector3(0.5f, 0, 0);
        float x = bus.transform.position.x;
        Frames(1);
        // Tilt x of 0.5 at speed 70 gives one frame's shift of 0.5 / 2 * (70 /
        // sideways_tiltingspeed[1]) * 0.02.
        Assert.Equal(x + 0.5f / 2 * (70 / bus.sideways_tiltingspeed[1]) * 0.02f, bus.transform.position.x, 4);
        Frames(60);
        Assert.True(bus.transform.forward.x > 0.05f);
        // With the rear camera active the heading straightens within 60 frames.
        bus.RearCamera.SetActive(true);
        Frames(60);
        Assert.Equal(0, bus.transform.forward.x, 3);
    }

    [Fact]
    public void AFrontCrashDamagesTheBusAndASideContactOnlyRemovesTheCar()
    {
        Ride();
        // The key is read exactly as the scripts spell it.
        float crashes = ObscuredPrefs.GetFloat("TotalCrahCount");
        GameObject car = Crash();
        Assert.Equal(1, bus.met);
        Assert.Equal(1, bus.cnt);
        Assert.Equal("bus_damaged", BodyTexture());
        Assert.Equal(0.5f, bus.glass_crack.color.a);
        Assert.Equal(crashes + 1, ObscuredPrefs.GetFloat("TotalCrahCount"));
        Assert.Equal(40, bus.speed);
        Assert.True(scene.sound.BusHit_sound.isPlaying);
        Assert.False(car.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
        Assert.False(car.transform.FindChild("bonuscollider").gameObject.activeSelf);
        // The hit car loses its mesh and bonuscollider at once, and 20 frames later it is
        // deactivated with both restored.
        Frames(20);
        Assert.False(car.activeSelf);
        Assert.True(car.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
        Assert.True(car.transform.FindChild("bonuscollider").gameObject.activeSelf);

        Ride();
        // This car is placed beside the bus, and the contact removes it without damage.
        GameObject side = scene.AddCar(0, 2);
        Frames(30);
        Assert.False(side.activeSelf);
        Assert.Equal(0, bus.met);
        Assert.Equal(0, bus.cnt);
    }

    [Fact]
    public void ASecondCrashKeepsTheDamagedTextureAndMakesTheCrackOpaque()
    {
        Ride();
        Crash();
        Frames(5);
        // A second hit raises cnt to 2 and damage_level to 2, while met stays 1 and the crack goes
        // from 0.5 to fully opaque.
        Crash();
        Assert.Equal(1, bus.met);
        Assert.Equal(2, bus.cnt);
        Assert.Equal("bus_damaged", BodyTexture());
        Assert.Equal(1, bus.glass_crack.color.a);
        Assert.Equal(2, scene.meter.damage_level);
    }

    [Fact]
    public void TheRunEndsAfterACrashThenADeclineResetsTheRunAndAnAcceptRepairsTheBus()
    {
        Ride();
        // These are set so the test can see the end of the run clear them.
        environmentloop.once = true;
        environmentloop.count = 3;
        Crash();
        // Game over arrives about 1.5 s after the hit, checked to one decimal.
        Assert.Equal(1.5f, Until(() => scene.UI.gameover), 1);
        Assert.Equal(0, bus.speed);
        Assert.True(playercontroller.isGameOver);
        Frames(1);
        Assert.False(environmentloop.once);
        Assert.Equal(0, environmentloop.count);
        Assert.True(ui.button);
        Assert.True(playercontroller.fuelEmpty_bool);

        Ride();
        scene.tank.fuel_left = 1;
        Crash();
        // Accepting the continue repairs the bus, refills the tank and restarts at 10, which holds
        // for the next 120 frames.
        scene.UI.saveme_bool = true;
        Until(() => scene.UI.gameover);
        Frames(2);
        Assert.Equal(0, bus.met);
        Assert.Equal("bus", BodyTexture());
        Assert.Equal(10, bus.speed);
        Assert.Equal(scene.tank.capacity, scene.tank.fuel_left, 1);
        Assert.Equal(0, scene.meter.damage_level);
        Assert.False(playercontroller.fuelEmpty_bool);
        Frames(120);
        Assert.Equal(10, bus.speed);
    }

    [Fact]
    public void TheContinuePanelStopsTimeWhichRunsAgainOnlyOutsideThePauseMenu()
    {
        Ride();
        // The continue panel stops time, and time stays stopped after it hides until pause_vis is
        // true.
        scene.UI.saveme_obj.SetActive(true);
        Frames(1);
        Assert.Equal(0, Time.timeScale);
        scene.UI.saveme_obj.SetActive(false);
        scene.pause.pause_vis = false;
        Frames(1);
        Assert.Equal(0, Time.timeScale);
        scene.pause.pause_vis = true;
        Frames(1);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheFuelRateFollowsTheSpeedBandsAndKeepsItsValueBelowDefaultSpeed()
    {
        Ride();
        // Each pair is a speed and its expected fuel rate; 5 is below defaultspeed, so the
        // previous 0.23 is kept.
        foreach ((float speed, float rate) in new[] { (10f, 0.1f), (60f, 0.18f), (59f, 0.1f), (120f, 0.23f), (5f, 0.23f) })
        {
            bus.speed = speed;
            Frames(1);
            Assert.Equal(rate, fuel.fulecoms);
        }
    }

    [Fact]
    public void TheHornHoldsUntilTheButtonsAreReleased()
    {
        Ride();
        bus.btn_horn();
        bus.acc_btn(1);
        Frames(1);
        Assert.True(playercontroller.horn_bool);
        bus.allbtn_up();
        // allbtn_up clears the horn and the pedal flag immediately, without a frame.
        Assert.False(playercontroller.horn_bool);
        Assert.False(bus.btn_accdwn);
    }

    [Fact]
    public void DecliningTheContinueShowsTheEndAndTakesTheRideOffTheScoreOnlyUpToOneContinue()
    {
        Ride();
        // Canvas and UI are switched off so the test can see the cancel turn them back on.
        scene.canvas.SetActive(false);
        scene.UI.enabled = false;
        playercontroller.disSaveMeNowScore = 100;
        playercontroller.saveMeCancel = true;
        Frames(2);
        Assert.True(scene.canvas.activeSelf);
        Assert.True(scene.UI.enabled);
        Assert.True(scene.UI.gameover);
        Assert.True(playercontroller.isGameOver);
        // Declining subtracts the ride's distance from the saved score.
        Assert.Equal(100 - bus.dis, playercontroller.disSaveMeNowScore, 4);

        // At two continues the score is left as it was.
        playercontroller.saveMeCount = 2;
        playercontroller.saveMeCancel = true;
        float score = playercontroller.disSaveMeNowScore;
        Frames(2);
        Assert.Equal(score, playercontroller.disSaveMeNowScore);
    }

    [Fact]
    public void DisablingTheBusPutsTheUndamagedTextureBack()
    {
        Ride();
        Crash();
        // The undamaged texture comes back at once, without a frame.
        bus.enabled = false;
        Assert.Equal("bus", BodyTexture());
    }

    [Fact]
    public void ADryTankEndsTheRun()
    {
        Ride();
        scene.tank.fuel_left = 0.01f;
        // A tank of 0.01 drains to exactly 0, and game over follows about 1.5 s later.
        Until(() => playercontroller.fuelEmpty_bool);
        Assert.Equal(0, scene.tank.fuel_left);
        Assert.Equal(1.5f, Until(() => scene.UI.gameover), 1);
        Assert.Equal(0, bus.speed);
    }

    [Fact]
    public void ARepairPickupUndoesOneDamageLevel()
    {
        Ride();
        Crash();
        Assert.Equal(1, scene.meter.damage_level);
        // The pickup at 7 is reached within 5 frames; a second repair with no damage leaves the
        // level at 0 and does not go below it.
        scene.AddPickup<repair_pickup>("repair_pickup", 7);
        Frames(5);
        Assert.Equal(0, bus.met);
        Assert.Equal(0, bus.cnt);
        Assert.Equal("bus", BodyTexture());
        Assert.Equal(0, scene.meter.damage_level);
        scene.AddPickup<repair_pickup>("repair_pickup", 7);
        Frames(5);
        Assert.Equal(0, bus.met);
        Assert.Equal(0, scene.meter.damage_level);
    }

    [Fact]
    public void AFuelPickupPlaysTheEffectFillsTheTankAndItsFlagClearsOnATriggerAfterTheEffect()
    {
        Ride();
        scene.tank.fuel_left = 1;
        GameObject pickup = scene.AddPickup<fuelPickUp>("fuel_pickup", 7);
        Frames(10);
        Assert.True(bus.energyParticle.GetComponent<ParticleSystem>().isPlaying);
        // The pickup effect is moved to the pickup's z.
        Assert.Equal(pickup.transform.position.z, bus.FuelPickParticle.transform.position.z);
        Assert.Equal(scene.tank.capacity, scene.tank.fuel_left, 1);
        // A trigger shortly after the pickup leaves PetrolPickBool set, and after 60 more frames
        // the next trigger clears it.
        scene.AddPickup<repair_pickup>("repair_pickup", 7);
        Frames(10);
        Assert.True(fuelPickUp.PetrolPickBool);
        Frames(60);
        scene.AddPickup<repair_pickup>("repair_pickup", 7);
        Frames(10);
        Assert.False(fuelPickUp.PetrolPickBool);
    }
}
