// The start: builds the bus scene, then plays a ride from the commands on standard input, one a
// line (README.md lists them), and prints the state after each wait.
using System;
using System.Globalization;
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;

class Program
{
    /// <summary>
    /// Builds one scene and feeds every input line to Play. A blank line is accepted silently, and
    /// any line that Play rejects or cannot parse is echoed back as not a command.
    /// </summary>
    static void Main()
    {
        BusScene scene = new BusScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool known;
            try
            {
                // A missing argument throws IndexOutOfRangeException, for example car alone, where
                // words[1] is read. A bad number or a bad on/off word throws FormatException. Both
                // are reported, but any other exception ends the program.
                known = words.Length == 0 || Play(scene, words);
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                known = false;
            }
            if (!known)
            {
                Console.WriteLine("not a command: " + line);
            }
        }
    }

    /// <summary>
    /// Returns true only for a known command. A case whose when guard fails falls through to false,
    /// such as press with an unknown button or key with an axis other than Vertical or Horizontal.
    /// Extra words after the expected ones are ignored.
    /// </summary>
    static bool Play(BusScene scene, string[] words)
    {
        playercontroller bus = scene.bus;
        switch (words[0])
        {
            case "session":
                // The fuel script burns fuel only while this flag is on.
                menu_input.isSessionStart = OnOff(words[1]);
                return true;
            case "level":
                Application.loadedLevelName = words[1];
                return true;
            case "key" when words[1] == "Vertical" || words[1] == "Horizontal":
                // The axis keeps this value, which Input.GetAxis returns, until another key
                // command or Engine.Clear changes it.
                Input.axes[words[1]] = Number(words[2]);
                return true;
            case "tilt":
                // Only the x component of the acceleration is set, and y and z stay 0.
                Input.acceleration = new Vector3(Number(words[1]), 0, 0);
                return true;
            case "press" when words[1] == "acc":
                bus.acc_btn(1);
                return true;
            case "press" when words[1] == "brake":
                bus.break_btn(1);
                return true;
            case "press" when words[1] == "horn":
                bus.btn_horn();
                return true;
            case "release":
                bus.allbtn_up();
                return true;
            case "rear":
                bus.RearCamera.SetActive(OnOff(words[1]));
                return true;
            case "car":
                // The side offset is optional and defaults to 0.
                scene.AddCar(Number(words[1]), words.Length > 2 ? Number(words[2]) : 0);
                return true;
            case "pickup" when words[1] == "fuel":
                scene.AddPickup<fuelPickUp>("fuel_pickup", Number(words[2]));
                return true;
            case "pickup" when words[1] == "repair":
                scene.AddPickup<repair_pickup>("repair_pickup", Number(words[2]));
                return true;
            case "offer":
                scene.UI.saveme_obj.SetActive(true);
                return true;
            case "accept":
                scene.UI.saveme_bool = true;
                scene.UI.saveme_obj.SetActive(false);
                return true;
            case "decline":
                scene.UI.saveme_bool = false;
                scene.UI.saveme_obj.SetActive(false);
                // Both accept and decline hide the panel, but only decline also raises the static
                // saveMeCancel.
                playercontroller.saveMeCancel = true;
                return true;
            case "pause":
                scene.pause.pause_vis = !OnOff(words[1]);
                return true;
            case "wait":
                // Frames are 1/60 s each and the count is rounded. For example, wait 0.5 plays 30
                // frames, wait 0.01 plays 1 and wait 0 plays none, though the state is still
                // printed.
                Engine.Run(Number(words[1]));
                Console.WriteLine(State(scene));
                return true;
        }
        return false;
    }

    static string State(BusScene scene)
    {
        playercontroller bus = scene.bus;
        // The invariant culture keeps '.' as the decimal point. A ride or crash count that was
        // never saved prints as 0, and cars counts only the bodies that are still active.
        return string.Format(CultureInfo.InvariantCulture,
            "t={0:0.00} speed={1} z={2:0.0} x={3:0.00} accl={4:0.00} met={5} cnt={6} tex={7} crack={8} banner={9}{10} horn={11} gameover={12} scale={13} cars={14} fuel={15:0.00} damage={16} hit={17} rides={18} crashes={19}",
            Time.time, bus.speed, bus.transform.position.z, bus.transform.position.x, playercontroller.input_accl, bus.met, bus.cnt,
            bus.bus_body.renderer.sharedMaterial.mainTexture.name, bus.glass_crack.color.a,
            bus.topspeed_mesh.GetComponent<RectTransform>().offsetMin.x, bus.topspeed_mesh.activeInHierarchy ? "(shown)" : "(hidden)",
            playercontroller.horn_bool, scene.UI.gameover, Time.timeScale, scene.cars.Count(car => car.activeInHierarchy),
            scene.tank.fuel_left, scene.meter.damage_level, scene.sound.BusHit_sound.isPlaying,
            ObscuredPrefs.GetFloat("TotalRideCount"), ObscuredPrefs.GetFloat("TotalCrahCount"));
    }

    /// <summary>
    /// Only lowercase on and off are accepted; anything else throws FormatException, which Main
    /// reports.
    /// </summary>
    static bool OnOff(string word)
    {
        if (word != "on" && word != "off")
        {
            throw new FormatException();
        }
        return word == "on";
    }

    /// <summary>
    /// Uses the invariant culture, so '.' is the decimal point on any machine.
    /// </summary>
    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);
}
