using UnityEngine;

public class damagemeter : MonoBehaviour
{
    public static bool damagemeter_bool, damgerepair_bool, saveme_dmgmet;
    public int damage_level;

    // Each signal is taken once: a crash raises the level, a repair lowers it down to 0, and an
    // accepted continue clears it.
    void Update()
    {
        if (damagemeter_bool)
        {
            damage_level++;
            damagemeter_bool = false;
        }
        if (damgerepair_bool)
        {
            if (damage_level > 0)
            {
                damage_level--;
            }
            damgerepair_bool = false;
        }
        if (saveme_dmgmet)
        {
            damage_level = 0;
            saveme_dmgmet = false;
        }
    }
}
