/*
 * Holds a pickup's type and value, which PlayerScript reads on contact.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerUp : MonoBehaviour
{
    public int powerUpValue = 1;
    public int powerUpType;
    public virtual void Start()
    {
    }

    public virtual void Update()
    {
    }
}
