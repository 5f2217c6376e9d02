using UnityEngine;

public class fuel : MonoBehaviour
{
    public static float fulecoms;
    public static bool saveme_fl;
    public float capacity;
    public float fuel_left;
    bool petrolpick_last;

    void Start()
    {
        fuel_left = capacity;
    }

    void Update()
    {
        // An accepted continue fills the tank, and so does each fuel pickup, once, when its flag
        // turns on.
        if (saveme_fl || (fuelPickUp.PetrolPickBool && !petrolpick_last))
        {
            fuel_left = capacity;
            saveme_fl = false;
        }
        petrolpick_last = fuelPickUp.PetrolPickBool;

        // The tank burns fulecoms per second of game time while a session runs.
        if (menu_input.isSessionStart && !playercontroller.fuelEmpty_bool)
        {
            fuel_left -= fulecoms * Time.deltaTime;
            if (fuel_left <= 0)
            {
                fuel_left = 0;
                playercontroller.fuelEmpty_bool = true;
            }
        }
    }
}
