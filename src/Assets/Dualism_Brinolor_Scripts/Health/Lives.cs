/*
 * Draws a player health meter on screen: a container texture holding up to ten bar textures, in
 * proportion to the Player-tagged object's Health. Start caches that Health and lays out the meter
 * once. Update recomputes the bar count only when health has changed, and OnGUI redraws from the
 * cached values every frame. The meter's position comes from this object's transform, read as
 * screen fractions.
 */
using System;
using UnityEngine;

[Serializable]
public class Lives : MonoBehaviour
{
	public Texture texturelLivesContainers;
	public Texture texturelLivesBars;
	
	Health playersHealth;
	int currentHealth;
	int displayBars;
	float liveContainerX;
	float liveContainerY;
	float liveContainerW;
	float liveContainerH;
	
	public virtual void Start ()
	{
		GameObject obj = GameObject.FindGameObjectWithTag("Player");
		this.playersHealth = ((Health)obj.GetComponent(typeof(Health)));
		this.currentHealth = ((Health)obj.GetComponent(typeof(Health))).health;
		this.HealthUpdate();
		this.OnGUIStartsPosition();
	}
	
	public virtual void Update ()
	{
		if (this.playersHealth.health != this.currentHealth)
		{
			this.HealthUpdate();
		}
	}
	
	public virtual void HealthUpdate ()
	{
		// Rounds up, so any health above zero shows at least one bar: 35 of 100 gives 3.5, which
		// becomes 4 bars.
		this.displayBars = Mathf.CeilToInt(((this.playersHealth.health * 1f) / (this.playersHealth.GetMaxHealth() * 1f)) * 10f);
		this.currentHealth = this.playersHealth.health;
	}
	
	public virtual void OnGUI ()
	{
		GUI.DrawTexture(new Rect(liveContainerX, this.liveContainerY, this.liveContainerW, this.liveContainerH), this.texturelLivesContainers);
		for (int barNumber = 0; barNumber < this.displayBars; barNumber++)
		{
			// Each bar starts 15% into the container's width and steps right by 0.33 × 0.65 of the
			// container's height.
			GUI.DrawTexture(new Rect(
									this.liveContainerX + (this.liveContainerW * 0.15f) + ((this.liveContainerH * 0.33f) * 0.65f) * barNumber,
									this.liveContainerY + (this.liveContainerH * 0.33f),
									this.liveContainerH * 0.34f,
									this.liveContainerH * 0.5f),
									this.texturelLivesBars);
		}
	}
	
	public virtual void OnGUIStartsPosition ()
	{
		this.liveContainerX = (this.transform.position.x) * Screen.width;
		// GUI coordinates start at the top-left, so y is flipped: a transform y of 0.9 puts the
		// meter 10% down the screen.
		this.liveContainerY = (1 - (this.transform.position.y) ) * Screen.height;
		this.liveContainerW = Screen.width * 0.13f;
		// The height keeps the container texture's aspect ratio at 13% of screen width.
		this.liveContainerH = (Screen.width * 0.13f) / ((float)this.texturelLivesContainers.width / this.texturelLivesContainers.height);
	}
}
