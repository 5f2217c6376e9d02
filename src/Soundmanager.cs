/*
 * Plays the hit sound or the hit voice on whichever AudioSource the host has assigned.
 */
using UnityEngine;

public class Soundmanager : MonoBehaviour
{
    public AudioSource BusEngine_sound, BusHit_sound, BusHit_voice;

    public void playHitSound()
    {
        BusHit_sound.Play();
    }

    public void BusHit_voiceover()
    {
        BusHit_voice.Play();
    }
}
