/*
 * Plays a shooting effect: ShootArrow spawns the arrow prefab at the fixed point (SPosX, SPosY)
 * and turns on one of three audio objects at random. Half a second later ResetAudio turns all
 * three off, which is the same state Awake sets up.
 */
using System;
using UnityEngine;

public class Army5 : MonoBehaviour
{
    public GameObject ShootAudio1;
    public GameObject ShootAudio2;
    public GameObject ShootAudio3;
    public float ArrowRotaion;
    public float SPosX;
    public float SPosY;
    void Awake()
    {
        ShootAudio1.SetActive(false);
        ShootAudio2.SetActive(false);
        ShootAudio3.SetActive(false);
    }
    void ShootArrow()
    {
        Vector2 pos = new Vector2(SPosX, SPosY);
        // ArrowRotaion goes in as the raw z component of the quaternion, with w fixed at 1. It is
        // not an angle in degrees.
        Extras.InstantiateObject(Resources.Load<GameObject>("Prefabs/Arrow"), pos, new Quaternion(0, 0, ArrowRotaion, 1), true);
        int choose = CRandom.Range(1, 4);
        if (choose == 1)
        {
            ShootAudio1.SetActive(true);
        }
        else if (choose == 2)
        {
            ShootAudio2.SetActive(true);
        }
        else if (choose == 3)
        {
            ShootAudio3.SetActive(true);
        }
        Invoke("ResetAudio", 0.5f);
    }
    void ResetAudio()
    {
        ShootAudio1.SetActive(false);
        ShootAudio2.SetActive(false);
        ShootAudio3.SetActive(false);
    }
}
