// The host's part: builds in code what the bus scene holds in the Unity editor, blank textures in
// place of the art, and places traffic and pickups ahead of the bus.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Each GameObject built here registers itself in the engine's scene as it is constructed. The
/// bus's object starts at the origin, and Child puts every part at its parent's position, so the
/// whole scene starts there too.
/// </summary>
public class BusScene
{
    public readonly playercontroller bus;
    public readonly ui UI;
    public readonly GameObject canvas;
    public readonly pause_menuspt pause;
    public readonly fuel tank;
    public readonly damagemeter meter;
    public readonly Soundmanager sound;
    public readonly GameObject steeringWheel;
    public readonly List<GameObject> cars = new List<GameObject>();

    /// <summary>
    /// Sizes are width, height and length. A bus box and a car box overlap once their centres are
    /// under (12+5)/2 = 8.5 apart along z and under (2.5+2)/2 = 2.25 apart along x.
    /// </summary>
    static readonly Vector3 busSize = new Vector3(2.5f, 3, 12), carSize = new Vector3(2, 2, 5);

    public BusScene()
    {
        // Clear must run before anything is built, because every GameObject constructed below adds
        // itself to the engine's scene and clearing afterwards would drop it. Clear also resets
        // the clock, the time scale and the input for a fresh ride.
        Engine.Clear();

        canvas = new GameObject("Canvas");
        UI = canvas.AddComponent<ui>();
        // The continue panel starts hidden, and the driver's offer, accept and decline commands
        // show and hide it.
        UI.saveme_obj = Child("saveme_panel", canvas);
        UI.saveme_obj.SetActive(false);
        meter = canvas.AddComponent<damagemeter>();

        GameObject speakers = new GameObject("Soundmanager") { tag = "soundManager" };
        sound = speakers.AddComponent<Soundmanager>();
        // All three sources sit on one object, so each is set by field: GetComponent<AudioSource>
        // would only ever return the first.
        sound.BusEngine_sound = speakers.AddComponent<AudioSource>();
        sound.BusHit_sound = speakers.AddComponent<AudioSource>();
        sound.BusHit_voice = speakers.AddComponent<AudioSource>();

        tank = new GameObject("fuel") { tag = "fuel" }.AddComponent<fuel>();
        // fuel.Start copies this capacity into fuel_left on the first frame that Engine.Run plays.
        tank.capacity = 6;
        steeringWheel = new GameObject("steeringWheel") { tag = "steeringWheel" };
        pause = new GameObject("pause_menu").AddComponent<pause_menuspt>();
        // The driver's pause on command stores false here, so true is the running state.
        pause.pause_vis = true;

        GameObject busObject = new GameObject("bus") { tag = "Player" };
        busObject.AddComponent<Rigidbody>();
        busObject.AddComponent<Collider>().size = busSize;
        bus = busObject.AddComponent<playercontroller>();
        bus.UI = UI;
        bus.pause = pause;
        bus.glass_crack = Child("glass_crack", canvas).AddComponent<Image>();
        bus.topspeed_mesh = Child("topspeed_mesh", canvas);
        // State prints this -160 as the banner value, and the banner starts hidden.
        bus.topspeed_mesh.AddComponent<RectTransform>().offsetMin = new Vector2(-160, 0);
        bus.topspeed_mesh.SetActive(false);

        bus.bus_body = Child("bus_body", busObject);
        bus.mr = bus.bus_body.AddComponent<MeshRenderer>();
        // Bounds is a struct, but bounds is a field of the renderer rather than a property, so
        // this assignment sets the size in place.
        bus.mr.bounds.size = busSize;
        bus.mr.sharedMaterial = new Material();
        // State prints the name of the texture on the material, so these two names are what a ride
        // can show.
        bus.player_materialsTex = new[] { new Texture { name = "bus" }, new Texture { name = "bus_damaged" } };
        bus.WheelsRotation = new List<GameObject>();
        foreach (string wheel in new[] { "wheel_fl", "wheel_fr", "wheel_rl", "wheel_rr" })
        {
            bus.WheelsRotation.Add(Child(wheel, busObject));
        }

        bus.energyParticle = Child("energyParticle", busObject);
        ParticleSystem energy = bus.energyParticle.AddComponent<ParticleSystem>();
        // In the stub, a system that does not loop reports isPlaying for one second after Play,
        // then stops by itself.
        energy.loop = false;
        energy.duration = 1;
        bus.FuelPickParticle = Child("FuelPickParticle", busObject);
        bus.FuelPickParticle.AddComponent<ParticleSystem>();
        bus.BusSpeedParticle = Child("BusSpeedParticle", busObject);
        bus.BusSpeedParticle.AddComponent<ParticleSystem>();

        bus.RearCamera = Child("RearCamera", busObject);
        bus.RearCamera.SetActive(false);
        bus.partical_effect = Child("partical_effect", busObject);
        GameObject smoke = Child("smoke", bus.partical_effect);
        Child("smoke_light", smoke);
        Child("smoke_heavy", smoke);
        // Hiding the parent also hides smoke, smoke_light and smoke_heavy, because
        // activeInHierarchy follows the parent chain.
        bus.partical_effect.SetActive(false);

        bus.defaultspeed = 10;
        bus.TopSpeed = 140;
        bus.sideways_tiltingspeed = new float[] { 10, 20, 30 };

        bus.player_activate = new GameObject("activate_player").AddComponent<activate_player>();
        bus.player_activate.player = busObject;
    }

    // An AI vehicle dz ahead of the bus and dx to its side; returns its body, the object that the
    // bus hits.
    public GameObject AddCar(float dz, float dx)
    {
        GameObject root = new GameObject("AI_car") { tag = "AI" };
        // The car is placed relative to where the bus is now. For example, car 30 2 with the bus
        // at the origin puts every part of the car at (2, 0, 30).
        root.transform.position = bus.transform.position + new Vector3(dx, 0, dz);
        GameObject body = Child("car_body", Child("car", root));
        body.AddComponent<Collider>().size = carSize;
        Child("car_mesh", body).AddComponent<MeshRenderer>();
        Child("car_shadow", body).AddComponent<SpriteRenderer>();
        // The bonus trigger has the body's size and centre, so the bus enters it in the same
        // physics step in which it hits the body.
        Collider bonus = Child("bonuscollider", body).AddComponent<Collider>();
        bonus.isTrigger = true;
        bonus.size = carSize;
        // The list keeps the body rather than the root, and State counts the bodies that are still
        // active.
        cars.Add(body);
        return body;
    }

    public GameObject AddPickup<T>(string tag, float dz) where T : MonoBehaviour, new()
    {
        GameObject pickup = new GameObject(tag) { tag = tag };
        pickup.transform.position = bus.transform.position + new Vector3(0, 0, dz);
        // The trigger keeps the default 1x1x1 box, so the bus reaches it once their centres are
        // under (12+1)/2 = 6.5 apart along z. The pickup's OnTriggerEnter then sees the Player
        // tag.
        pickup.AddComponent<Collider>().isTrigger = true;
        pickup.AddComponent<T>();
        return pickup;
    }

    /// <summary>
    /// Copies the parent's position only once. Transforms here do not follow their parents, so a
    /// later move of the parent leaves the child where it was.
    /// </summary>
    static GameObject Child(string name, GameObject parent)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.position = parent.transform.position;
        return child;
    }
}
