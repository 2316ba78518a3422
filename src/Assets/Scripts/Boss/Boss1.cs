using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// Simple boss behaviour consisting of canonade shooting and a playfield that always spontaniously turns 
/// shooting cannones tward the player. At health treshhold, a explosion animation is 
/// played out and the boss switches to its next state.
/// </summary>
public class Boss1 : MonoBehaviour
{
    // External States for phase switches
    public int stateChangeExpolosion = 1;

    public int stateFullSpeed = 3;
    public float stateFirstTreshhold = 0.6f;

    public Texture2D stateHalf;
    public int stateHalfSpeed = 7;
    public int stateHalfShieldHP = 50;

    public float stateSecondTreshhold = 0.25f;
    public Texture2D stateEnd;
    public int stateEndSpeed = 10;

    // movement is created with multiribble plane script, designed to always attack player, but con be changed in the inspector
    EnemyMovement movement;
    Health health; // used to control the activation of this script or derrective mode
    bool stateSwitchAnim;

    List<Shooting> shots;
    PolygonCollider2D[] colliders;
    List<Shooting> letalShots = new List<Shooting>();
    List<Shooting> nonLetalShots = new List<Shooting>();
    bool attackAlowed = true;
    SpriteRenderer rendererComponent; //renderer that shows the boss it in the scene
    bool isActive; // Allows processing if this boss is shooting or not
    int state = 2; //2 = stateNormal, 1 = stateHalf, 0 = stateEndNormal
    SpecialEffects specialEffectsHendler;
    AudioController sounds;
    Shooting usualBomb;
    Shooting selfGuidedBomb;
    Shooting railGun;


    void Awake()
    {
        movement = GetComponent<EnemyMovement>();
        shots = GetComponentsInChildren<Shooting>().ToList(); // all shootings to disable and enable, without the reference to prefabs
        health = GetComponent<Health>();

        rendererComponent = GetComponent<SpriteRenderer>();
        // SwitchStateBehaviour indexes these by position: 0 is the full shape, 1 the half and 2
        // the end shape, so at least three are expected in that order.
        colliders = GetComponents<PolygonCollider2D>();

        specialEffectsHendler = GameObject.FindGameObjectWithTag("HelperScripts").GetComponentInChildren<SpecialEffects>();
        sounds = GetComponent<AudioController>();

        foreach (Shooting shot in shots)
        {
            // Names are tested in this order and only the first match counts; a name matching none
            // becomes a lethal weapon. If several share a bomb or rail gun name, the last one
            // found is kept.
            if (shot.gameObject.name.IndexOf("NonLetal") > -1) nonLetalShots.Add(shot);
            else if (shot.gameObject.name.IndexOf("UsualBomb") > -1) usualBomb = shot;
            else if (shot.gameObject.name.IndexOf("SelfGuidedBomb") > -1) selfGuidedBomb = shot;
            else if (shot.gameObject.name.IndexOf("RailGun") > -1) railGun = shot;
            else letalShots.Add(shot);
        }
    }
    void Start()
    {
        isActive = false;
        // base state of the boss, Defend and nonletalshots all the way
        movement.enabled = false;
        // Update runs phase logic only while health is enabled, so the boss stays idle until it
        // first becomes visible to the main camera.
        health.enabled = false;
        foreach (Shooting shot in shots)
            shot.enabled = false;
        
        //start values for initia Extern StateFullSpeed
        movement.speed = new Vector2(stateFullSpeed, stateFullSpeed);
    }
    void Update()
    {
        if (!isActive && !stateSwitchAnim)
        { // Recive signal that boss is comming close 
            if (transform.renderer.IsVisibleFrom(Camera.main))
                IsActive(true);
        }
        else if(health.enabled) // bearior according to state
        {
            switch (state)
            {
                case (2): BossOneFull(); break;
                case (1): BossOneHalf(); break;
                // attackAlowed stays false while a rail gun volley waits, so only one BossOneEnd
                // coroutine holding that wait runs at a time.
                case (0): if (attackAlowed) StartCoroutine(BossOneEnd()); break;
            }
        }
    }

    public void BossOneFull()
    {
        // Burst wepons are suposed to shoot aggressively
        foreach (Shooting shot in letalShots)
            {
                if (shot != null)
                {
                    shot.Attack(true);
                }
            }

        // the rest of the weppon should choose an other weaker "mode"of operation
        nonLetalShots[Mathf.RoundToInt(Random.Range(0, nonLetalShots.Count))].Attack(true);
        foreach (Shooting shot in nonLetalShots)
        {
            if (shot.GetShotCoolDown() <= 0) // dont do drasticly ethere when attacking
            {
                shot.UpdateShotCoolDown(shot.shootingRate);
            }
        }

        // StartCoroutine runs SwitchState up to its first yield right away, disabling health this
        // frame, so the switch starts only once. With max health 1000 it fires at 600 or less.
        if (health.health <= health.GetMaxHealth() * stateFirstTreshhold)
            StartCoroutine(SwitchState());
    }
    public void BossOneHalf()
    {
        foreach (Shooting shot in letalShots)
        {
            if (shot != null)
            {
                shot.Attack(true);
            }
        }

        if (health.health <= health.GetMaxHealth() * stateSecondTreshhold)
            StartCoroutine(SwitchState());
    }
    public IEnumerator BossOneEnd()
    {
        if (railGun.GetShotCoolDown() <= 0 || movement.speed == new Vector2(stateFullSpeed, stateFullSpeed))
        {
            attackAlowed = false;
            movement.speed = new Vector2(stateFullSpeed, stateFullSpeed);
            railGun.Attack(true);
            // With burstLength 5 and burstRate 0.2 the boss holds for 2.5 seconds before speeding
            // up again.
            yield return new WaitForSeconds(railGun.burstLength * railGun.burstRate * 2.5f);
            movement.speed += new Vector2(stateEndSpeed, stateEndSpeed) * Time.deltaTime;
            attackAlowed = true;
        }
        else
        {
            foreach (Shooting shot in letalShots)
            {
                if (shot != null)
                {
                    shot.Attack(true);
                }
            }
            if (movement.speed.x < stateFullSpeed)
                movement.speed += new Vector2(stateEndSpeed, stateEndSpeed) * Time.deltaTime;
        }
    }
    public void IsActive(bool bol)
    {
        health.enabled = bol;
        isActive = bol;

        movement.enabled = bol;
        foreach (Shooting shot in shots)
        {
            shot.enabled = bol;

        }
    }
    public IEnumerator SwitchState()
    {
        IsActive(false);
        // stateSwitchAnim keeps Update from reactivating the boss while health is disabled;
        // together they halt all phase logic until the animation ends.
        stateSwitchAnim = true;
        state--;
        for (int i = 0; i < 10; i++)
        {
            Vector2 placeCorrect1 = new Vector3(rendererComponent.bounds.extents.x * Random.Range(.1f,.9f), rendererComponent.bounds.extents.y * Random.Range(.7f,1f));
            Vector2 placeCorrect2 = new Vector3(rendererComponent.bounds.extents.x * Random.Range(.1f,.9f), rendererComponent.bounds.extents.y * Random.Range(.7f,1f));
            specialEffectsHendler.ApplyEffect("enemyExplosion" + stateChangeExpolosion, transform.position + (Vector3)placeCorrect1, null);
            specialEffectsHendler.ApplyEffect("enemyExplosion" + stateChangeExpolosion, transform.position - (Vector3)placeCorrect2, null);
            // Ten rounds of two explosions, 0.25 seconds apart, make the phase change last 2.5
            // seconds.
            yield return new WaitForSeconds(0.25f);
            sounds.PlayEffectOnPosition("helperSound");
        }
        SwitchStateBehaviour(state);
        IsActive(true);
        stateSwitchAnim = false;
    }
    public void SwitchStateBehaviour(int state)
    {
        switch (state)
        {
            default: break;
            case (1): // State half
                {
                    // we give him new health also as he speeds up and brings back his shields
                    health.health = (int)(health.GetMaxHealth() * stateFirstTreshhold);

                    // sprite loader
                    rendererComponent.sprite = Sprite.Create(
                        stateHalf,
                       new Rect(0f, 0f, stateHalf.width, stateHalf.height),
                       new Vector2(0.5f,0.5f));

                    health.shieldHealth = stateHalfShieldHP;
                    health.Freeze(180);
                    // Drops the first and last lethal weapons in child order, so at least two must
                    // exist; the plain bomb takes their place.
                    letalShots.RemoveAt(0);
                    letalShots.RemoveAt(letalShots.Count-1);
                    letalShots.Add(usualBomb);
                    //initial Speed value in this state
                    movement.speed = new Vector2(stateHalfSpeed, stateHalfSpeed);

                    //disable full hp coliders and enable half colliders
                    colliders[0].enabled = false;
                    colliders[1].enabled = true;
                    break;
                }
            case (0): // State end
                {
                    // we give him new health also as he speeds up
                    health.health = (int)(health.GetMaxHealth() * stateSecondTreshhold);

                    // sprite loader
                    rendererComponent.sprite = Sprite.Create(
                        stateEnd,
                       new Rect(0f, 0f, stateEnd.width, stateEnd.height),
                        new Vector2(0.5f, 0.5f));
                    // Rescales so the end sprite spans the same width as the half sprite: half 512
                    // wide, end 256 wide and scale 1 give scale 2. Both axes use the width ratio,
                    // keeping proportions.
                    transform.localScale = new Vector3(stateHalf.width * transform.localScale.x / stateEnd.width, stateHalf.width * transform.localScale.y / stateEnd.width, 1f);
                
                    movement.speed = new Vector2(stateEndSpeed, stateEndSpeed);
                    letalShots.Remove(usualBomb);

                    // disable half hp colliders and enable end colliders
                    colliders[1].enabled = false;
                    colliders[2].enabled = true;

                    // Needs two lethal and two non-lethal weapons left; the first two lethal ones
                    // become bursts and move onto the non-lethal weapons' positions.
                    for (int i = 0; i < 2; i++)
                    {
                        letalShots[i].isBurst = true;
                        letalShots[i].shootingRate = 1f;
                        letalShots[i].transform.position = nonLetalShots[i].transform.position;
                    }
                    letalShots.Add(selfGuidedBomb);
                    railGun.UpdateShotCoolDown(railGun.shootingRate);
                    break;
                }
        }
    }
}
