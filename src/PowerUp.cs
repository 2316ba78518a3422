using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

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
