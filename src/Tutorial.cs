using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Tutorial : MonoBehaviour
{
    public GameObject tutorialGUI;
    private GameObject gui;
    public bool addBomb;
    public virtual void Start()
    {
        this.gui = GameObject.FindGameObjectWithTag("GUI");
    }
}
