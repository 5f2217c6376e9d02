/*
 * Drives the player's bus each frame: touch buttons and the keyboard axes feed input_accl and
 * speed, which move the bus forward through transform.Translate, while device tilt and the
 * Horizontal axis shift and turn it sideways. A forward hit on a collider whose grandparent is
 * tagged "AI" raises the damage level met and the crash counter cnt, halves speed, cracks the
 * windscreen overlay and blinks the struck car before hiding it. Once cnt reaches one or
 * fuelEmpty_bool is set, Update starts GameOver and then waits on choice_pending and the UI's
 * save-me flags to either end the run or restore the bus. Public static flags carry horn, fuel and
 * save-me state, and ride, crash and night-mode totals are kept in ObscuredPrefs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class playercontroller : MonoBehaviour
{
    public GameObject energyParticle, FuelPickParticle, BusSpeedParticle, RearCamera;
    /// <summary>
    /// Set true in LateUpdate when the front camera is active and speed is 50 or less; cleared in
    /// OnEnable and whenever speed rises above 50.
    /// </summary>
    public static bool NoAccelAnimaiion;
    public float defaultspeed;
    public float speed;
    public float accelrattion;
    public float animation;
    /// <summary>
    /// Accumulates half of each frame's deltaTime in acceleration; each time it passes s_timeLimit,
    /// speed gains 3 and it restarts at zero.
    /// </summary>
    public float speedtime;
    /// <summary>
    /// Step interval shared by acceleration, braking and coasting; Start sets 0.12, and the
    /// end-of-run branch drops it to 0.02 so coasting sheds speed faster.
    /// </summary>
    public float s_timeLimit;
    public float Cooldowntime;
    public float TopSpeed;
    public float sideways_tltingale;
    /// <summary>
    /// Speed divisors for sideways movement, indexed 0, 1 and 2 by speed band, so the array needs
    /// at least three entries.
    /// </summary>
    public float[] sideways_tiltingspeed;
    public List<GameObject> WheelsRotation;
    public static GameObject evnobj;
    public static GameObject fstobj;
    public GameObject btn_gj;
    public MeshRenderer mr;
    public float fordir, siddir;
    public Texture[] player_materialsTex;
    /// <summary>
    /// Damage level, also used as the index into player_materialsTex; SetplayerTexture clamps it to
    /// the last texture.
    /// </summary>
    public int met = 0;
    public GameObject partical_effect, topspeed_mesh;
    public float rotationAngle;
    Rigidbody rigbody;
    /// <summary>
    /// Device tilt, with only the x axis kept; written in Update and read again in LateUpdate.
    /// </summary>
    public static Vector3 X;
    public bool accl_btn;
    public bool touch_disabled, crack, btn_accdwn, btn_brkdwn, settinglastpos_once, settingacidentlastpos_once;
    /// <summary>
    /// Virtual pedal in the range -1 to 1; only the exact ends -1 and 1 brake or accelerate, and
    /// anything between coasts.
    /// </summary>
    public static float input_accl;
    public static bool fuelEmpty_bool;
    public GameObject bus_body;
    Vector3 touchdeltapos;
    /// <summary>
    /// Number of front crashes since the last reset; any value of 1 or more starts the end flow in
    /// Update.
    /// </summary>
    public int cnt;
    Vector3 collisionDirection;
    Vector3 collisionPoint;
    public bool sides;
    public MeshRenderer[] go;
    SpriteRenderer Ai_shadow_ren;
    GameObject othergameobj, bonus_collider, box_collider, tempotherobj;
    AIMovement ai;
    public static bool horn_bool, horn_button, horn_boollerp;
    RaycastHit hit;
    fuel fel;
    repair_pickup rep;
    damagemeter damgmter;
    Image imgfillamount;
    Vector3 lastposition, Topspeed_lastposition, accidentlastposition;
    public float dis;
    float topspeed_offset;
    public Image glass_crack;
    float glass_alpha;
    float crackpercentage;
    Soundmanager sound_manger;
    public ui UI;
    public static bool isGameOver;
    /// <summary>
    /// Set by GameOver, SaveMe or SaveMeCancelNow after their delay; Update acts on the player's
    /// continue or end choice only while it is true.
    /// </summary>
    bool saveme_once, choice_pending;

    public pause_menuspt pause;

    public float achievDis, TotalGameDis, RedDoubleTotalDis, BrownBusTotal, accedintDis;

    float RideCount, CrashCount, night_mode;

    GameObject achievmentbar;
    bool gameover_vis;
    public activate_player player_activate;

    GameObject steeringWheel;
    public bool isGameComplete;

    public static bool saveMeCancel;

    GameObject uiCanvas;

    public static bool saveMeNow;
    static Vector3 disSaveNowLastPosition;
    /// <summary>
    /// Lowered by the current dis in SaveMeCancelNow while saveMeCount is at most 1.
    /// </summary>
    public static float disSaveMeNowScore;

    public static int saveMeCount;

    float rotateVal;
    bool IsinternetAvilable;

    void Awake()
    {
        // FindGameObjectWithTag returns null when no object has the tag, so a scene without a
        // "soundManager" object fails here.
        sound_manger = GameObject.FindGameObjectWithTag("soundManager").GetComponent<Soundmanager>();
        isGameOver = false;

        uiCanvas = GameObject.Find("Canvas");
        //------- Score value Decleration -------
        RideCount = ObscuredPrefs.GetFloat("TotalRideCount");
        // Lifetime totals are loaded once so that Start and OnCollisionEnter can increment them
        // and write them straight back.
        CrashCount = ObscuredPrefs.GetFloat("TotalCrahCount");

        TotalGameDis = ObscuredPrefs.GetFloat("TotalDis");
        night_mode = ObscuredPrefs.GetFloat("NightModeCount");

        RedDoubleTotalDis = ObscuredPrefs.GetFloat("RedDBusDis");
        BrownBusTotal = ObscuredPrefs.GetFloat("BrownBusDis");

        UI.gameover = false;
        gameover_vis = false;

        isGameComplete = false;

        saveMeCancel = false;



        // Unity calls Awake before OnEnable, so the bus-speed particles stopped here start again
        // right away in OnEnable; the two pickup effects stay off until a fuel pickup.
        energyParticle.GetComponent<ParticleSystem>().Stop();
        FuelPickParticle.GetComponent<ParticleSystem>().Stop();
        BusSpeedParticle.GetComponent<ParticleSystem>().Stop();


    }

    void OnEnable()
    {
       fel = GameObject.FindGameObjectWithTag("fuel").GetComponent<fuel>();

        NoAccelAnimaiion = false;

        BusSpeedParticle.GetComponent<ParticleSystem>().Play();
    }

    // Use this for initialization
    void Start()
    {
        rigbody = player_activate.player.GetComponent<Rigidbody>();

        lastposition = transform.position;
        speedtime = 0;
        Cooldowntime = 0;
        s_timeLimit = 0.12f;
        SetplayerTexture();
        cnt = 0;
        sides = false;
        partical_effect.SetActive(false);
        topspeed_mesh.SetActive(false);
        // The crack overlay starts fully transparent; only its alpha changes, so the overlay keeps
        // its colour.
        glass_alpha = glass_crack.color.a;
        glass_alpha = 0;
        glass_crack.color = new Color(glass_crack.color.r, glass_crack.color.g, glass_crack.color.b, glass_alpha);

        // The first front crash shows the crack at half alpha; Update raises this to 1 once a
        // crash has left met at 1.
        crackpercentage = 0.5f;
        choice_pending = false;

        // Each Start counts as one ride and is saved at once, so the total survives even if the
        // run is never finished.
        RideCount++;
        ObscuredPrefs.SetFloat("TotalRideCount", RideCount);
        ObscuredPrefs.Save();

        if (Application.loadedLevelName == "night_car")
        {
            night_mode++;
            ObscuredPrefs.SetFloat("NightModeCount", night_mode);
            ObscuredPrefs.Save();
        }


        steeringWheel = GameObject.FindGameObjectWithTag("steeringWheel");
        // This rest pose is the same one the wheel eases back to when there is no steering input.
        steeringWheel.transform.localRotation = Quaternion.Euler(335, 0, 0);

        input_accl = 0;

        // Speed is 0 until menu_input.isSessionStart is set and 10 after; the same rule resets
        // speed in both end-flow branches.
        if (!menu_input.isSessionStart)
        {
            speed = 0;
        }
        else
        {
            speed = 10;
        }
    }

    // Update is called once per frame
    void Update()
    {


        // Emission rate follows speed, e.g. speed 120 gives 30.
        BusSpeedParticle.GetComponent<ParticleSystem>().emissionRate = (speed / 4);

        // Engine pitch is the speed fraction of TopSpeed, so it reaches 1 at the cap.
        sound_manger.BusEngine_sound.pitch = speed / TopSpeed;

        // Marks the point that accedintDis is measured from; OnCollisionEnter clears the flag so
        // the next frame restarts the measurement at the crash point.
        if (!settingacidentlastpos_once)
        {
            accidentlastposition = transform.position;

            settingacidentlastpos_once = true;
        }

        // An open save-me panel freezes time; time resumes only once the panel is hidden and
        // pause.pause_vis is true.
        if (UI.saveme_obj.activeInHierarchy)
        {
            Time.timeScale = 0;
        }
        if (!UI.saveme_obj.activeInHierarchy && pause.pause_vis)
        {
            Time.timeScale = 1;
        }


        // On a crack the alpha jumps to crackpercentage in one frame and crack clears on the next.
        // Trace: first crash, met 0 to 1; the next frame sets alpha 0.5, the frame after clears
        // crack and, with met 1, sets crackpercentage to 1 for any later crack.
        if (crack == true)
        {
            if (glass_alpha < crackpercentage)
            {
                glass_alpha = crackpercentage;
                glass_crack.color = new Color(glass_crack.color.r, glass_crack.color.g, glass_crack.color.b, glass_alpha);

            }
            else
            {
                crack = false;

                if (met == 1)
                {
                    crackpercentage = 1;
                }
            }
        }

        // While undamaged, every frame hides the damage particles, clears cnt and keeps the crack
        // overlay transparent, so a repair to met 0 clears the glass.
        if (met == 0)
        {
            met = 0;
            partical_effect.SetActive(false);
            cnt = 0;
            glass_crack.color = new Color(glass_crack.color.r, glass_crack.color.g, glass_crack.color.b, 0);
        }



        // Distances are tracked until the end branch sets ui.button: dis from the start point,
        // achievDis from where top speed was reached, and accedintDis from the last crash.
        if (!ui.button)
        {
            dis = Vector3.Distance(lastposition, transform.position);

            if (speed >= TopSpeed && settinglastpos_once)
            {
                achievDis = Vector3.Distance(Topspeed_lastposition, transform.position);
            }

            if (settingacidentlastpos_once)
            {
                accedintDis = Vector3.Distance(accidentlastposition, transform.position);

            }
            else
            {
                accedintDis = 0;
            }


        }



        #region Car_speed

        // Fuel use by speed band: defaultspeed up to 60 gives 0.1, 60 up to 120 gives 0.18, and
        // 120 or more gives 0.23; below defaultspeed the previous value stays.
        if (speed >= defaultspeed && speed < 60)
        {
            fuel.fulecoms = 0.1f;
        }

        else if (speed >= 60 && speed < 120)
        {
            fuel.fulecoms = 0.18f;
        }

        else if (speed >= 120)
        {
            fuel.fulecoms = 0.23f;
        }


        #endregion

        // Physics velocity is cleared every frame so that only the transform changes made below
        // move the bus.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;


        // A collision sets sides; it starts exactly one blink run and is cleared so the next frame
        // does not start another.
        if (sides == true)
        {
            StartCoroutine(DoBlinks(0.05f));
            sides = false;

        }


        // A front crash (cnt) or an empty tank starts the end flow. The GameOver coroutine runs
        // once, guarded by gameover_vis, and sets choice_pending after its delay. The branch after
        // that waits for the player's choice.
        if (cnt >= 1 || fuelEmpty_bool == true)
        {



            if (!gameover_vis)
            {
                isGameComplete = true;
                StartCoroutine(GameOver());
                gameover_vis = true;
            }

            if (choice_pending)
            {
                // Save-me declined and the panel closed, so the run ends: the environment loop
                // statics are reset, ui.button stops distance tracking, and fuelEmpty_bool stays
                // true so driving input is ignored from now on.
                if (UI.saveme_bool == false && UI.saveme_obj.activeInHierarchy == false)
                {
                    s_timeLimit = 0.02f;
                    default_carspeed();
                    // Speed is reset only once coasting has brought it to defaultspeed or below.
                    if (speed <= defaultspeed)
                    {
                        if (!menu_input.isSessionStart)
                        {
                            speed = 0;
                        }
                        else
                        {
                            speed = 10;
                        }
                    }

                    environmentloop.once = false;
                    environmentloop.parent_gameobj = false;
                    environmentloop.prt_obj = null;
                    environmentloop.count = 0;
                    ui.button = true;
                    textmesh_enable.timebool = false;
                    fuelEmpty_bool = true;
                    gameover_vis = false;
                    cnt = 0;
                    choice_pending = false;
                }
                else if (UI.saveme_bool == true && UI.saveme_obj.activeInHierarchy == false)
                {
                    // Continue chosen: damage, crash count, texture and crack state return to
                    // their first-crash values, fuel and the damage meter get their save-me flags,
                    // and clearing fuelEmpty_bool gives input back.
                    met = 0;
                    cnt = 0;
                    SetplayerTexture();
                    fuel.saveme_fl = true;

                    if (!menu_input.isSessionStart)
                    {
                        speed = 0;
                    }
                    else
                    {
                        speed = 10;
                    }
                    textmesh_enable.timebool = false;
                    saveme_once = false;

                    damagemeter.saveme_dmgmet = true;

                    crackpercentage = 0.5f;

                    glass_alpha = 0f;
                    crack = false;

                    choice_pending = false;

                    UI.saveme_bool = true;

                    fuelEmpty_bool = false;

                    gameover_vis = false;
                }
            }

        }

        X = new Vector3(Input.acceleration.x, 0, 0);

        // The ray starts half the bus body length ahead of its pivot and checks 10 units forward
        // for anything in front.
        Vector3 position = new Vector3(transform.position.x, transform.position.y, transform.position.z + mr.bounds.size.z / 2);
        Debug.DrawRay(position, transform.forward, Color.black);
        // horn_button is captured before the raycast, so a horn set this frame lasts one frame.
        // While the horn is held with something ahead it goes true, then false, then true again on
        // alternate frames.
        bool horn_pulsed = horn_button;

        if (Physics.Raycast(position, transform.forward, out hit, 10))
        {
            if (horn_bool == true && horn_button == false)
            {
                horn_button = true;
            }

        }

        if (horn_pulsed == true)
        {
            horn_button = false;
        }


        // A repair pickup lowers met and cnt by one only when the bus is damaged, then refreshes
        // the texture and consumes the pickup flag.
        if (repair_pickup.repair_pickupBool == true)
        {


            if (met <= 0)
            {
            }
            else
            {
                met--;
                cnt--;

            }

            SetplayerTexture();
            damagemeter.damgerepair_bool = true;
            repair_pickup.repair_pickupBool = false;
        }



        // Each frame with the button held adds 0.05 + deltaTime; at 60 fps that is about 0.067, so
        // input_accl reaches 1 in 15 frames. Accelerating stops once isGameComplete is set, but
        // braking does not.
        if (btn_accdwn == true && !isGameComplete)
        {
            input_accl += 0.05f + Time.deltaTime;
            if (input_accl > 1)
            {
                input_accl = 1;
            }
        }

        if (btn_brkdwn == true)
        {
            input_accl -= 0.05f + Time.deltaTime;
            if (input_accl < -1)
            {
                input_accl = -1;
            }
        }


        // Speed is capped here at TopSpeed. The top-speed banner slides in by 2 per frame until
        // its left offset reaches 0, which takes 80 frames from -160.
        if (speed >= TopSpeed)
        {
            speed = TopSpeed;
            topspeed_mesh.SetActive(true);

            if (!settinglastpos_once)
            {
                Topspeed_lastposition = transform.position;

                settinglastpos_once = true;

            }

            topspeed_offset = topspeed_mesh.GetComponent<RectTransform>().offsetMin.x;

            if (topspeed_offset < 0)
            {
                topspeed_offset += 2f;
            }
            topspeed_mesh.GetComponent<RectTransform>().offsetMin = new Vector2(topspeed_offset, 0);


        }
        else
        {

            // Below top speed the banner slides out by 2 per frame. At -160 it hides and resets
            // achievDis and the top-speed start point, so the next top-speed stretch is measured
            // anew.
            if (topspeed_offset > -160)
            {
                topspeed_offset -= 2f;
            }
            else
            {
                topspeed_mesh.SetActive(false);
                settinglastpos_once = false;
                achievDis = 0;
            }
            topspeed_mesh.GetComponent<RectTransform>().offsetMin = new Vector2(topspeed_offset, 0);
        }


        if (fuelEmpty_bool == false)
        {


            // GetAxis returns smoothed values, so a key counts only once its axis has reached
            // exactly 1 or -1; until then the bus coasts.
            if (Input.GetAxis("Vertical") == 1 || input_accl == 1)
            {
                acceleration();
                accl_btn = true;
            }

            else if (Input.GetAxis("Vertical") == -1 || input_accl == -1)
            {
                carbreaks();
            }

            else
            {
                default_carspeed();

            }
        }

        // After a button release input_accl eases back to 0 at the same per-frame rate, and
        // touch_disabled clears when it gets there.
        if (touch_disabled == true)
        {
            if (input_accl > 0)
            {
                input_accl -= 0.05f + Time.deltaTime;
                if (input_accl <= 0)
                {
                    input_accl = 0;
                }
            }
            else if (input_accl < 0)
            {
                input_accl += 0.05f + Time.deltaTime;
                if (input_accl >= 0)
                {
                    input_accl = 0;
                }
            }
            if (input_accl == 0)
            {
                touch_disabled = false;
            }
        }


        if (fuelEmpty_bool == false && menu_input.isSessionStart)
        {



            // Keyboard steering moves the bus a fraction deltaTime/1.25 of the way toward an
            // offset of (speed / divisor) / 2. At exactly speed 100 both directions use divisor
            // index 0, and at exactly 50 right uses index 0 while left uses index 1.
            if (Input.GetAxis("Horizontal") > 0)
            {
                if (speed > 50 && speed < 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.right / 2 * (speed / sideways_tiltingspeed[1]), Time.deltaTime / 1.25f);
                }
                else if (speed > 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.right / 2 * (speed / sideways_tiltingspeed[2]), Time.deltaTime / 1.25f);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.right / 2 * (speed / sideways_tiltingspeed[0]), Time.deltaTime / 1.25f);
                }

                // Turns the steering wheel toward its fixed right-turn pose, while the left branch
                // uses the mirrored pose.
                steeringWheel.transform.localRotation = Quaternion.Slerp(steeringWheel.transform.rotation, Quaternion.Euler(338.20746f, 29.14762f, 346.5926f), Time.deltaTime * 4);

            }
            else if (Input.GetAxis("Horizontal") < 0)
            {

                if (speed >= 50 && speed < 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.left / 2 * (speed / sideways_tiltingspeed[1]), Time.deltaTime / 1.25f);
                }
                else if (speed > 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.left / 2 * (speed / sideways_tiltingspeed[2]), Time.deltaTime / 1.25f);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + Vector3.left / 2 * (speed / sideways_tiltingspeed[0]), Time.deltaTime / 1.25f);
                }

                steeringWheel.transform.localRotation = Quaternion.Slerp(steeringWheel.transform.rotation, Quaternion.Euler(337.552f, 331.3382f, 6.961011f), Time.deltaTime * 4);

            }
            else if (Input.GetAxis("Horizontal") == 0)
            {

                steeringWheel.transform.localRotation = Quaternion.Slerp(steeringWheel.transform.rotation, Quaternion.Euler(335, 0, 0), Time.deltaTime * 4);

            }




            // fixedDeltaTime follows timeScale, so while the save-me panel holds timeScale at 0
            // the body-turn Slerps below have a factor of 0.
            Time.fixedDeltaTime = Time.timeScale * 0.02f;

            if (Input.GetAxis("Horizontal") > 0)
            {

                gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, rotationAngle, 0), Time.fixedDeltaTime * 4);
            }
            else if (Input.GetAxis("Horizontal") < 0)
            {

                gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, -rotationAngle, 0), Time.fixedDeltaTime * 4);
            }
            else if (Input.GetAxis("Horizontal") == 0)
            {

                gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, 0, 0), Time.fixedDeltaTime * 4);
            }
        }
        // Tilt steering runs whenever the game is not over, even with an empty tank or before the
        // session starts. The front-camera branch also sets rotationAngle, which LateUpdate uses
        // for its yaw build-up.
        if (UI.gameover == false)
        {
            Time.fixedDeltaTime = Time.timeScale * 0.02f;
            if (RearCamera.activeInHierarchy)
            {

                if (speed > 50 && speed < 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + X / 2 * (speed / sideways_tiltingspeed[1]), Time.deltaTime / 1.25f);

                    sideways_tltingale = -7;
                }
                else if (speed > 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + X / 2 * (speed / sideways_tiltingspeed[2]), Time.deltaTime / 1.25f);
                    sideways_tltingale = -9;
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + X / 2 * (speed / sideways_tiltingspeed[0]), Time.deltaTime / 1.25f);
                    sideways_tltingale = -5;
                }
            }
            else
            {

                if (speed > 50 && speed < 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + X / 2 * (speed / sideways_tiltingspeed[1]), Time.fixedDeltaTime / 1);
                    sideways_tltingale = -4;
                    rotationAngle = 0.5f;
                }
                else if (speed > 100)
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + X / 2 * (speed / sideways_tiltingspeed[2]), Time.fixedDeltaTime / 2);
                    sideways_tltingale = -4;
                    rotationAngle = 1;
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, transform.position + X / 2 * (speed / sideways_tiltingspeed[0]), Time.fixedDeltaTime / 1);
                    sideways_tltingale = -1;
                    rotationAngle = 0.1f;
                }
            }

            if (menu_input.isSessionStart)
            {
                // A tilt dead zone of ±0.1 keeps the steering wheel centred against small hand
                // movement.
                if (X.x > 0.1f)
                {
                    steeringWheel.transform.localRotation = Quaternion.Slerp(steeringWheel.transform.rotation, Quaternion.Euler(338.20746f, 29.14762f, 346.5926f), Time.deltaTime * 4);
                }
                else if (X.x < -0.1f)
                {
                    steeringWheel.transform.localRotation = Quaternion.Slerp(steeringWheel.transform.rotation, Quaternion.Euler(337.552f, 331.3382f, 6.961011f), Time.deltaTime * 4);

                }
                else
                {
                    steeringWheel.transform.localRotation = Quaternion.Slerp(steeringWheel.transform.rotation, Quaternion.Euler(335, 0, 0), Time.deltaTime * 4);
                }
            }


        }


        foreach (GameObject w in WheelsRotation)
        {
            // Wheels spin at a fixed 180 degrees per second whatever the speed.
            w.transform.Rotate(new Vector3(180 * Time.deltaTime, 0, 0));
        }




        // The static flag is consumed before the coroutine starts, so one cancel request starts
        // SaveMeCancelNow once.
        if (saveMeCancel)
        {
            saveMeCancel = false;
            StartCoroutine(SaveMeCancelNow());
        }
    }

    #region buttons
    /// <summary>
    /// Only a value of 1 presses the pedal; releasing goes through allbtn_up.
    /// </summary>
    public void acc_btn(float dir)
    {
        if (dir == 1)
        {
            btn_accdwn = true;
            Debug.Log(btn_accdwn);
        }
    }

    public void break_btn(float brk)
    {
        if (brk == 1)
        {
            btn_brkdwn = true;
        }
    }

    /// <summary>
    /// Releasing any button starts the input_accl ease-out, runs one coasting step and clears both
    /// horn flags.
    /// </summary>
    public void allbtn_up()
    {
        touch_disabled = true;

        btn_accdwn = false;
        btn_brkdwn = false;
        Debug.Log(btn_accdwn);
        default_carspeed();
        horn_bool = false;
        horn_button = false;
    }

    public void btn_horn()
    {
        Debug.Log("Horn");
        if (horn_bool == false)
        {

            horn_bool = true;
        }
    }
    #endregion

    /// <summary>
    /// Body yaw is set after Update. In the front camera above speed 50, rotateVal grows while
    /// tilted, e.g. rotationAngle 0.5 for 2 s gives rotateVal 1, so tilt 0.5 aims at 15 degrees; it
    /// resets when centred.
    /// </summary>
    void LateUpdate()
    {
        if (UI.gameover == false)
        {

            if (RearCamera.activeInHierarchy == false)
            {
                NoAccelAnimaiion = false;
                if (speed > 50)
                {
                    if (X.x > 0.1f)
                    {

                        rotateVal += Time.deltaTime * rotationAngle;
                        gameObject.transform.localRotation = Quaternion.Slerp(gameObject.transform.localRotation, Quaternion.Euler(0, rotateVal * 30 * X.x, 0), Time.fixedDeltaTime * 10);
                    }
                    else if (X.x < -0.1f)
                    {
                        rotateVal += Time.deltaTime * rotationAngle;
                        gameObject.transform.localRotation = Quaternion.Slerp(gameObject.transform.localRotation, Quaternion.Euler(0, rotateVal * 30 * X.x, 0), Time.fixedDeltaTime * 10);

                    }
                    else
                    {
                        rotateVal = 0;
                        gameObject.transform.localRotation = Quaternion.Lerp(gameObject.transform.localRotation, Quaternion.Euler(0, 0, 0), Time.fixedDeltaTime * 10);
                    }

                }
                else
                {
                    NoAccelAnimaiion = true;

                    float rotateval2;

                    // At low speed the yaw scales with speed instead, e.g. speed 40 and tilt 0.5
                    // aim at 5 × 0.5 × 4 = 10 degrees.
                    if (speed > 1)
                    {
                        rotateval2 = speed / 10;

                    }
                    else
                    {
                        rotateval2 = 0;
                    }

                    if (X.x > 0.1f)
                    {
                        gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, 5 * X.x * rotateval2, 0), Time.fixedDeltaTime * 10);
                    }
                    else if (X.x < -0.1f)
                    {

                        gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, 5 * X.x * rotateval2, 0), Time.fixedDeltaTime * 10);
                    }
                    else
                    {
                        gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, 0, 0), Time.fixedDeltaTime * 10);
                    }
                }
            }
            else
            {
                // The rear camera straightens the bus at a factor of 15, faster than the 10 used
                // above.
                gameObject.transform.rotation = Quaternion.Slerp(gameObject.transform.rotation, Quaternion.Euler(0, 0, 0), Time.fixedDeltaTime * 15);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // A pickup plays the effects at the pickup's position; on any other trigger the effects
        // stop, and PetrolPickBool clears only after the energy effect has finished.
        if (other.gameObject.tag == "fuel_pickup" && fuelPickUp.PetrolPickBool)
        {
            energyParticle.GetComponent<ParticleSystem>().Play();


            FuelPickParticle.transform.position = other.gameObject.transform.position;
            FuelPickParticle.GetComponent<ParticleSystem>().Play();



        }
        else
        {
            if (energyParticle.GetComponent<ParticleSystem>().isPlaying == false)
            {
                energyParticle.GetComponent<ParticleSystem>().Stop();
                FuelPickParticle.GetComponent<ParticleSystem>().Stop();
                fuelPickUp.PetrolPickBool = false;
            }

        }

    }

    void OnCollisionEnter(Collision other)
    {
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;


        // The direction to the other object's centre in bus space decides the kind of hit: a
        // centre at local (0,0,5) gives fordir 1 and counts as a front hit, while (3,0,1)
        // normalizes to about (0.95,0,0.32) and counts as a side hit.
        collisionPoint = transform.InverseTransformPoint(other.transform.position);
        collisionDirection = collisionPoint.normalized;
        fordir = Vector3.Dot(collisionDirection, Vector3.forward);
        siddir = Vector3.Dot(collisionDirection, Vector3.right);

        if (Mathf.Abs(fordir) > Mathf.Abs(siddir) && fordir > 0f)
        {

            // A front hit needs the collider's grandparent to exist and the other object to have a
            // "bonuscollider" child, because both are dereferenced without checks.
            if (other.collider.gameObject.transform.parent.parent.tag == "AI")
            {
                go = other.gameObject.transform.GetComponentsInChildren<MeshRenderer>();
                Ai_shadow_ren = other.gameObject.transform.GetComponentInChildren<SpriteRenderer>();
                othergameobj = other.gameObject;

                settingacidentlastpos_once = false;
                accedintDis = 0;

                tempotherobj = other.collider.gameObject.transform.parent.parent.gameObject;

                bonus_collider = other.gameObject.transform.FindChild("bonuscollider").gameObject;


                bonus_collider.SetActive(false);
                sides = true;


                Aigenerator.timebool = true;

                // met stops at 1 here, while cnt rises on every front hit.
                if (met < 1)
                {

                    met++;
                    partical_effect.SetActive(true);
                    partical_effect.transform.GetChild(0).transform.GetChild(1).gameObject.SetActive(true);
                    Debug.Log("Show Ads Here       " + met);
                }


                cnt++;


                CrashCount++;
                ObscuredPrefs.SetFloat("TotalCrahCount", CrashCount);
                ObscuredPrefs.Save();

                SetplayerTexture();
                Handheld.Vibrate();

                damagemeter.damagemeter_bool = true;
                camera_effects.crack = true;
                // A front hit halves speed, e.g. 120 becomes 60.
                speed = speed / 2;
                crack = true;
                sound_manger.playHitSound();
                sound_manger.BusHit_voiceover();

            }
        }
        // Side hits only blink and hide the other car; they cause no damage, crash count or
        // slowdown.
        if (Mathf.Abs(siddir) > Mathf.Abs(fordir))
        {
            go = other.gameObject.transform.GetComponentsInChildren<MeshRenderer>();
            Ai_shadow_ren = other.gameObject.transform.GetComponentInChildren<SpriteRenderer>();
            othergameobj = other.gameObject;
            if (siddir > 0)
            {
                sides = true;
            }
            else
            {
                sides = true;
            }
        }
    }

    void OnCollisionExit(Collision other)
    {
        // Velocity is cleared on exit as well, so a collision's response leaves no physics motion.
        rigidbody.velocity = Vector3.zero;
        rigidbody.angularVelocity = Vector3.zero;
        if (Mathf.Abs(fordir) > Mathf.Abs(siddir) && fordir > 0f)
        {

            if (other.collider.gameObject.transform.parent.parent.tag == "AI")
            {
            }
        }
    }

    public void call()
    {
        Debug.Log("HELLO-WORLD");
    }


    /// <summary>
    /// speedtime grows by deltaTime/2, so a +3 step comes every 2 × s_timeLimit seconds of real
    /// time (0.24 s at 0.12), about 12.5 speed per second. The move is speed/2 units per second,
    /// e.g. 30 at speed 60.
    /// </summary>
    public void acceleration()
    {
        speedtime += Time.deltaTime / 2; //timeKeeper           
        if (speedtime > s_timeLimit)
        {
            speed = speed + 3;
            speedtime = 0;
        }
        transform.Translate(Vector3.forward / 2 * speed * Time.deltaTime);

    }

    /// <summary>
    /// Each s_timeLimit of held brake removes 70 speed, floored at defaultspeed; the cooldown timer
    /// is shared with coasting.
    /// </summary>
    public void carbreaks()
    {
        Cooldowntime += Time.deltaTime;

        if (Cooldowntime > s_timeLimit)
        {
            speed = speed - 70;
            Cooldowntime = 0;
            if (speed < defaultspeed)
            {
                speed = defaultspeed;
            }
        }

        transform.Translate(Vector3.forward / 2 * speed * Time.deltaTime);

    }

    /// <summary>
    /// Resetting speedtime makes the next acceleration wait a full interval. Coasting sheds 1 speed
    /// per s_timeLimit above defaultspeed (about 8.3 per second at 0.12) and never raises a lower
    /// speed.
    /// </summary>
    public void default_carspeed()
    {
        speedtime = 0;

        if (speed > defaultspeed)
        {
            Cooldowntime += Time.deltaTime;
            if (Cooldowntime > s_timeLimit)
            {
                speed = speed - 1;
                Cooldowntime = 0;
            }
        }
        transform.Translate(Vector3.forward / 2 * speed * Time.deltaTime);
    }

    /// <summary>
    /// met is clamped to the last texture, e.g. with two textures a met of 5 becomes 1. The change
    /// is made on the shared material, so OnDisable puts texture 0 back.
    /// </summary>
    public void SetplayerTexture()
    {
        if (met >= player_materialsTex.Length)
        {
            met = player_materialsTex.Length - 1;
        }

        bus_body.renderer.sharedMaterial.mainTexture = player_materialsTex[met];
    }

    /// <summary>
    /// Makes three off/on flashes with five waits, 0.25 s in all at 0.05, then turns on all
    /// children of the struck object and hides the object itself. A collision during the blink
    /// replaces go, Ai_shadow_ren and othergameobj, and the rest of the blink then acts on the
    /// newer object.
    /// </summary>
    IEnumerator DoBlinks(float BlinkTime)
    {
        for (int i = 0; i < go.Length; i++)
        {
            go[i].enabled = false;
            Ai_shadow_ren.enabled = false;
        }
        yield return new WaitForSeconds(BlinkTime);
        for (int i = 0; i < go.Length; i++)
        {
            go[i].enabled = true;
            Ai_shadow_ren.enabled = true;
        }
        yield return new WaitForSeconds(BlinkTime);
        for (int i = 0; i < go.Length; i++)
        {
            go[i].enabled = false;
            Ai_shadow_ren.enabled = false;
        }
        yield return new WaitForSeconds(BlinkTime);
        for (int i = 0; i < go.Length; i++)
        {
            go[i].enabled = true;
            Ai_shadow_ren.enabled = true;
        }
        yield return new WaitForSeconds(BlinkTime);
        for (int i = 0; i < go.Length; i++)
        {
            go[i].enabled = false;
            Ai_shadow_ren.enabled = false;
        }
        yield return new WaitForSeconds(BlinkTime);
        for (int i = 0; i < go.Length; i++)
        {
            go[i].enabled = true;
            Ai_shadow_ren.enabled = true;
        }


        for (int i = 0; i < othergameobj.transform.childCount; i++)
        {
            othergameobj.gameObject.transform.GetChild(i).gameObject.SetActive(true);
        }

        othergameobj.SetActive(false);

    }

    /// <summary>
    /// Restores the undamaged texture on the shared material and clears crash state when the bus is
    /// disabled.
    /// </summary>
    void OnDisable()
    {
        bus_body.renderer.sharedMaterial.mainTexture = player_materialsTex[0];

        go = null;
        cnt = 0;
    }

    public void DefaultSet()
    {

    }

    /// <summary>
    /// After half a second the save-me panel opens and choice_pending lets Update act.
    /// StopAllCoroutines also ends any blink still running on this component.
    /// </summary>
    IEnumerator SaveMe()
    {
        yield return new WaitForSeconds(0.5f);
        UI.saveme_obj.SetActive(true);
        saveme_once = true;
        choice_pending = true;
        StopAllCoroutines();
    }

    IEnumerator GameOver()
    {
        yield return new WaitForSeconds(1.5f);
        // Speed is cut to 0 only after the delay, so the bus keeps moving for 1.5 s after the
        // crash or the fuel running out.
        speed = 0;
        UI.gameover = true;

        isGameOver = true;

        choice_pending = true;
        // choice_pending is set only after the 1.5 s delay, so the continue/end branch in Update
        // waits until then.
        StopAllCoroutines();

    }


    /// <summary>
    /// This makes the end screen appear directly after a declined continue. The canvas and UI are
    /// re-enabled, and choice_pending is set so Update runs the end branch.
    /// </summary>
    IEnumerator SaveMeCancelNow()
    {
        yield return new WaitForSeconds(0.01f);

        uiCanvas.SetActive(true);
        UI.enabled = true;

        UI.gameover = true;

        isGameOver = true;

        choice_pending = true;

        // For example, with dis 300 the score drops by 300.
        if (saveMeCount <= 1)
        {
            disSaveMeNowScore -= dis;
        }
    }

}
