using System;
using UnityEngine;

public partial class PlayerScript : MonoBehaviour
{
    // slow motion while the power-up lasts; a paused game (timeScale 0) stays paused
    public virtual void Slomo(bool isSlomo)
    {
        if (Time.timeScale != 0)
        {
            Time.timeScale = isSlomo ? 0.5f : 1f;
        }
    }
}
