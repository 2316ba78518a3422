/*
 * Drives the player ship. Each frame it turns keyboard axes or the on-screen joystick into a
 * velocity that FixedUpdate applies, clamps the ship inside the camera view, fires the enabled
 * gun, and counts down timers for slow motion and for the movement, firing and inversion limits.
 * Pickups change gun type and gun level through public fields; Update compares these with cached
 * copies and calls GunEnabling or GunLevelChange when they differ. A bomb is granted each time the
 * score reaches another step of bombTreshhold, and launching it uses it up. Collisions with
 * enemies damage both sides.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public partial class PlayerScript : MonoBehaviour
{
    public Vector2 speed = new Vector2(20, 20);
    public int gunLevel = 1;
    /// <summary>
    /// Cached values of gunLevel and playerGun as last applied; Update compares them with the
    /// public fields to detect changes made by pickups.
    /// </summary>
    private int currentGunLevel;
    public int playerGun = 1;
    private int currentPlayerGun;
    private Vector2 movement;
    private List<GunTypeComplect> guns;
    private Animator animator;
    private float slomocooldown;
    private JoystickCircle joystickCircle;
    private GameObject buttons;
    private ControllerGUIButton fireButton;
    private ControllerGUIButton bombButton;
    private Texture bombButtonTexture;
    private SpecialEffects specialEffectsHendler;
    private AudioController soundSource;
    public Transform bombPrefab;
    public int bombTreshhold = 500;
    private bool haveBomb;
    /// <summary>
    /// Next score at which a bomb is granted; it grows by bombTreshhold after each grant, giving
    /// 500, 1000, 1500 with the default.
    /// </summary>
    private int bombActiveThreshold = 500;
    private float limitMovementTimer;
    private float limitFiringTimer;
    private float invertMovementTimer;
    private GUITimer limitMessages;
    public virtual void Awake()
    {
        this.joystickCircle = ((JoystickCircle) GameObject.FindGameObjectWithTag("GameControllerJoystick").GetComponentInChildren(typeof(JoystickCircle)));
        this.buttons = GameObject.FindGameObjectWithTag("GameControllerButtons");
        this.limitMessages = ((GUITimer) GameObject.FindGameObjectWithTag("GUI").GetComponentInChildren(typeof(GUITimer)));
        this.animator = ((Animator) this.GetComponent(typeof(Animator)));
        this.bombActiveThreshold = this.bombTreshhold;
        this.soundSource = ((AudioController) this.GetComponent(typeof(AudioController)));
    }

    public virtual void Start()
    {
        this.specialEffectsHendler = ((Health) this.GetComponent(typeof(Health))).GetScriptHelper();
        // Sorting by name fixes the list order, so gun type 1 means the first gun name
        // alphabetically.
        this.guns = this.GetComponentsInChildren<GunTypeComplect>().OrderBy((gun) => gun.name).ToList();
        // Level is applied before a gun is enabled. GunEnabling may then lower gunLevel, and
        // Update reapplies the level on the next frame because currentGunLevel no longer matches.
        this.GunLevelChange(this.gunLevel);
        this.GunEnabling(this.playerGun);
        // Buttons are sorted by name; index 1 is used as fire and index 0 as bomb, so their names
        // must keep that order.
        this.fireButton = this.buttons.GetComponentsInChildren<ControllerGUIButton>().OrderBy((button) => button.name).ToList()[1];
        this.bombButton = this.buttons.GetComponentsInChildren<ControllerGUIButton>().OrderBy((button) => button.name).ToList()[0];
        this.bombButton.SetActive(this.haveBomb);
        this.joystickCircle.Reset();
    }

    public virtual void Update()
    {
        float inputX;
        float inputY;
        // Keyboard axes take priority; the joystick is read only when both axes are exactly zero.
        if (Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0)
        {
            inputX = Input.GetAxis("Horizontal");
            inputY = Input.GetAxis("Vertical");
        }
        else
        {
            inputX = this.joystickCircle.outputXY.x * this.joystickCircle.outputForce;
            inputY = this.joystickCircle.outputXY.y * this.joystickCircle.outputForce;
        }
        this.movement = new Vector2(inputX * this.speed.x, inputY * this.speed.y);
        if (this.limitMovementTimer > 0)
        {
            // The two limits stack: slowed and inverted together give -0.3 times the normal
            // velocity.
            this.movement *= 0.3f;
        }
        if (this.invertMovementTimer > 0)
        {
            this.movement *= -1;
        }
        // Borders are viewport fractions converted to world space at the ship's depth from the
        // camera; for example, the right edge stops at 90% of the screen width. Only x and y are
        // clamped.
        float zDistance = (this.transform.position - Camera.main.transform.position).z;
        float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.01f, 0.03f, zDistance)).x;
        float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0.03f, zDistance)).x;
        float downBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.03f, 0.055f, zDistance)).y;
        float upBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.03f, 0.965f, zDistance)).y;
        this.transform.position = new Vector3(Mathf.Clamp(this.transform.position.x, leftBorder, rightBorder), Mathf.Clamp(this.transform.position.y, downBorder, upBorder), this.transform.position.z);
        if (this.currentPlayerGun != this.playerGun)
        {
            this.GunEnabling(this.playerGun);
        }
        if (this.currentGunLevel != this.gunLevel)
        {
            this.GunLevelChange(this.gunLevel);
        }
        bool fireButtonDown = Input.GetButton("Fire2");
        if (fireButtonDown || this.fireButton.hasTouchOnGui)
        {
            foreach (GunTypeComplect gun in this.guns)
            {
                // No gun fires while limitFiringTimer is positive; each enabled gun fires with the
                // current gun type.
                if (gun != null && gun.enabled && this.limitFiringTimer <= 0)
                {
                    gun.Fire(false, this.playerGun);
                }
            }
        }
        bool bombButtonDown = Input.GetButtonDown("Bomb");
        // The touch button counts while held, but the bomb launches only once because LaunchBomb
        // clears haveBomb.
        if (bombButtonDown || this.bombButton.hasTouchOnGui)
        {
            if (this.haveBomb)
            {
                this.LaunchBomb();
                if (Options.sound)
                {
                    this.soundSource.PlayEffect("bombLaunchSound");
                }
            }
        }
        // Slomo is called every frame: with true while the cooldown counts down, and with false
        // once it reaches zero.
        if (this.slomocooldown > 0)
        {
            this.slomocooldown -= Time.deltaTime;
            this.Slomo(true);
        }
        else if (this.slomocooldown <= 0)
        {
            this.Slomo(false);
        }
        // The threshold advances one step per frame. For example, with a score of 1200 and a
        // threshold of 500, a bomb is granted at 500 and again at 1000 on the next frame, leaving
        // the threshold at 1500.
        this.BombDetection();
        if (this.limitMovementTimer > 0)
        {
            this.limitMovementTimer -= Time.deltaTime;
        }
        if (this.limitFiringTimer > 0)
        {
            this.limitFiringTimer -= Time.deltaTime;
        }
        if (this.invertMovementTimer > 0)
        {
            this.invertMovementTimer -= Time.deltaTime;
        }
    }

    public virtual void FixedUpdate()
    {
        // The physics step applies the vector computed in the latest Update.
        this.rigidbody2D.velocity = this.movement;
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
        EnemyScript enemy = ((EnemyScript) collision.gameObject.GetComponent(typeof(EnemyScript)));
        if (enemy != null)
        {
            Health mainScriptHealth = (Health) this.GetComponent(typeof(Health));
            Health incomingPartnerHealth = (Health) enemy.GetComponent(typeof(Health));
            if (incomingPartnerHealth != null)
            {
                // A kamikaze enemy deals its fixed damage; any other enemy deals three times its
                // remaining health, so 10 health gives 30 damage. The enemy is then damaged by its
                // own full health.
                if (incomingPartnerHealth.isKamikadze)
                {
                    mainScriptHealth.Damage(incomingPartnerHealth.kamikadzeDamage);
                }
                else
                {
                    mainScriptHealth.Damage(incomingPartnerHealth.health * 3);
                }
                incomingPartnerHealth.Damage(incomingPartnerHealth.health);
            }
        }
    }

    public virtual void OnTriggerEnter2D(Collider2D otherCollider)
    {
        PowerUp powerUp = ((PowerUp) otherCollider.gameObject.GetComponent(typeof(PowerUp)));
        if (powerUp != null)
        {
            Health playerHealth = (Health) this.GetComponent(typeof(Health));
            // Effect anchor: half the sprite width ahead of the ship's centre, at the same height.
            Vector3 weaponPositionPickup = new Vector3(this.transform.position.x + this.renderer.bounds.size.x / 2, this.transform.position.y, this.transform.position.z);
            // Type 1 sets the gun, 2 adds gun levels, 3 repairs, 4 passes the value to Freeze, and
            // 5 sets the slow-motion time that Update counts down. The pickup is destroyed for any
            // type, including unknown ones.
            if (powerUp.powerUpType == 1)
            {
                this.playerGun = powerUp.powerUpValue;
                this.specialEffectsHendler.ApplyEffect("takingWeapon", weaponPositionPickup, this.gameObject);
                this.soundSource.PlayEffect("newWeaponSound");
            }
            else if (powerUp.powerUpType == 2)
            {
                this.gunLevel += powerUp.powerUpValue;
                this.specialEffectsHendler.ApplyEffect("takingLevel", weaponPositionPickup, this.gameObject);
                this.soundSource.PlayEffect("powerUpSound");
            }
            else if (powerUp.powerUpType == 3)
            {
                playerHealth.Repair(powerUp.powerUpValue);
                this.specialEffectsHendler.ApplyEffect("takingRepair", weaponPositionPickup, this.gameObject);
                this.soundSource.PlayEffect("repairSound");
            }
            else if (powerUp.powerUpType == 4)
            {
                playerHealth.Freeze(powerUp.powerUpValue * 1f);
                this.specialEffectsHendler.ApplyEffect("takingFreeze", weaponPositionPickup, this.gameObject);
                this.soundSource.PlayEffect("sheildSound");
            }
            else if (powerUp.powerUpType == 5)
            {
                this.slomocooldown = powerUp.powerUpValue * 1f;
                this.specialEffectsHendler.ApplyEffect("takingSlomo", weaponPositionPickup, this.gameObject);
                this.soundSource.PlayEffect("slowMoSound");
            }
            UnityEngine.Object.Destroy(powerUp.gameObject);
        }
    }

    public virtual void GunEnabling(int type)
    {
        // The requested type is recorded even when it is out of range, so Update does not retry it
        // every frame.
        this.currentPlayerGun = type;
        // Switching guns costs two levels, with a floor of 1: level 4 becomes 2, and levels 3 and
        // 2 become 1.
        if (this.gunLevel >= 3)
        {
            this.gunLevel -= 2;
        }
        else
        {
            this.gunLevel = 1;
        }
        // Types are 1-based indices into the name-sorted list; a type out of range leaves the
        // current guns enabled.
        if (type <= this.guns.Count && type > 0)
        {
            foreach (GunTypeComplect gun in this.guns)
            {
                gun.enabled = false;
            }
            this.guns[type - 1].enabled = true;
            if (this.animator)
            {
                this.animator.SetInteger("Weapon", type);
            }
        }
    }

    public virtual void GunLevelChange(int level)
    {
        // Levels above 4 are capped and written back to gunLevel so that Update sees a match;
        // lower levels pass through unchanged.
        int maxGunLevel = 4;
        if (level > maxGunLevel)
        {
            level = maxGunLevel;
            this.gunLevel = maxGunLevel;
        }
        foreach (GunTypeComplect gun in this.guns)
        {
            if (gun != null && gun.enabled)
            {
                // Only enabled guns change: multi-barrel guns use GunLevel, and the others use
                // LevelPass.
                if (gun.isMultiBarrel)
                {
                    gun.GunLevel(level);
                }
                else
                {
                    gun.LevelPass(level);
                }
            }
        }
        this.currentGunLevel = level;
    }

    public virtual void LaunchBomb()
    {
        this.haveBomb = false;
        Transform bomb = UnityEngine.Object.Instantiate(this.bombPrefab) as Transform;
        // The bomb spawns one sprite width ahead of the ship's centre and half its height below
        // it.
        float xOfWeapon = this.transform.position.x + this.renderer.bounds.size.x;
        float yOfWeapon = this.transform.position.y - this.renderer.bounds.size.y / 2;
        Vector3 weaponPositionAttack = new Vector3(xOfWeapon, yOfWeapon, this.transform.position.z);
        bomb.position = weaponPositionAttack;
        this.bombButton.SetActive(this.haveBomb);
    }

    public virtual void BombDetection()
    {
        int playerScore = ((Health) this.GetComponent(typeof(Health))).GetScore();
        if (playerScore >= this.bombActiveThreshold)
        {
            this.haveBomb = true;
            this.bombActiveThreshold += this.bombTreshhold;
            this.bombButton.SetActive(this.haveBomb);
        }
    }

    public virtual void OnDestroy()
    {
        // Hides the on-screen controls once the ship is destroyed.
        if (this.buttons)
        {
            this.buttons.gameObject.SetActive(false);
        }
        if (this.joystickCircle)
        {
            this.joystickCircle.gameObject.SetActive(false);
        }
    }

    public virtual void StartCapabilityLimit(float time, int type)
    {
        // Type 6 slows movement, 7 blocks firing, and 8 inverts movement. Each replaces any
        // remaining time on its timer and shows the matching GUITimer message index; other types
        // are ignored.
        if (type == 6)
        {
            this.limitMovementTimer = time;
            this.limitMessages.StartShow(2, time);
        }
        else if (type == 7)
        {
            this.limitFiringTimer = time;
            this.limitMessages.StartShow(0, time);
        }
        else if (type == 8)
        {
            this.invertMovementTimer = time;
            this.limitMessages.StartShow(1, time);
        }
    }
}
