/*
 * When the player enters this trigger, shows the tutorial panel in place of the in-game GUI and
 * passes both objects to the panel's MenuButtons through SetTutorialVars.
 */
using System;
using UnityEngine;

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

    public virtual void OnTriggerEnter2D(Collider2D otherCollider)
    {
        PlayerScript player = ((PlayerScript) otherCollider.gameObject.GetComponent(typeof(PlayerScript)));
        if (player)
            {
                this.tutorialGUI.SetActive(true);
                this.gui.SetActive(false);
                ((MenuButtons) this.tutorialGUI.GetComponentInChildren(typeof(MenuButtons))).SetTutorialVars(this.tutorialGUI, this.gui);
            }
    }
}
