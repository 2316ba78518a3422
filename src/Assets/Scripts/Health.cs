/*
 * Tracks hit points for a player or enemy unit and reacts to shots and attack fields that touch
 * its trigger. OnTriggerEnter2D routes a hit from the opposing side either to the shield, which
 * deflects and weakens the shot, or to the status effects and Damage. Damage subtracts health and,
 * on death, adds score and spawns explosion and sound effects. Freeze turns the shield on for a
 * set time, and Update turns it off when freezeTime runs out; while freezeTime is positive, Damage
 * subtracts nothing. A shielded unit touched by an attack field is pushed back for one second by
 * FixedUpdate.
 */
using UnityEngine;

[System.Serializable]
public class Health : MonoBehaviour {
/// <summary>
/// Its value at Awake is stored as maxHealth, the cap that Repair uses.
/// </summary>
public int health = 1;
public bool isEnemy = false;
public int scoreValue;
private Score scoreGUI;
private int maxHealth;
private bool isFreezed = false;
private float freezeTime;
private AudioController soundSource;
public int enemyExplosionVersion = 1;
private SpecialEffects specialEffectsHendler;
private ShieldScript shield;
private CircleCollider2D circleCollider;
private bool shiedlEnabled = false;
/// <summary>
/// Seconds left of the push applied in FixedUpdate; OnTriggerEnter2D sets it to 1, with
/// rollBackVector as the velocity in world units per second.
/// </summary>
private float rollBackTime = 0;
private Vector2 rollBackVector = new Vector2(0,0);
public bool isKamikadze = false;
public int kamikadzeDamage;
/// <summary>
/// A positive value at Start gives the unit a 120-second shield; an enemy loses it early once
/// deflected shot damage brings this to zero or below.
/// </summary>
public int shieldHealth;


public void Awake()
{	scoreGUI = GameObject.FindGameObjectWithTag ("ScoreHendler").GetComponentInChildren<Score>();
	specialEffectsHendler = GameObject.FindGameObjectWithTag("HelperScripts").GetComponentInChildren<SpecialEffects>();
	shield = GetComponentInChildren<ShieldScript>();
	circleCollider = GetComponentInChildren<CircleCollider2D>();

	maxHealth = health;
	soundSource = GetComponent<AudioController>();
}

public void Start()
{
if (shieldHealth > 0) Freeze(120);
}


public void Update () {
	if (freezeTime > 0) freezeTime -= Time.deltaTime;
	// Once freezeTime has run out, an active shield is switched off, which also disables the
	// shield collider.
	if (shiedlEnabled && freezeTime <=0)ShieldDiasble();
}

public void FixedUpdate()
{
if (rollBackTime > 0)
{
transform.position += (Vector3)(rollBackVector * Time.deltaTime);
rollBackTime -=Time.deltaTime;
}
}

public void Damage (int damage) {
// Destroy takes effect only at the end of the frame, so without this check a second hit in the
// same frame would add score and explosions again.
if (health <= 0) return; // already destroyed this frame
// While freezeTime is positive the unit loses no health, and below, no hit effect is played
// either.
if (freezeTime <= 0 ) health -= damage;
Vector3 pos = default(Vector3);

	if (health <= 0)// check if unit is destrooyed
		{
	Destroy(gameObject); // destroy unit
	if (isEnemy) // if it is enemy create explosions send message to GUI to send score
	{
		scoreGUI.SendMessage("ScoreIncrease", scoreValue);
		specialEffectsHendler.ApplyEffect("enemyExplosion"+enemyExplosionVersion, transform.position, gameObject); // create enemy explosion
	}
	else // if it is player create players explosion
	{
	// The player's explosion is offset to the right of the transform position by half the
	// renderer's width.
	pos = new Vector3(transform.position.x + renderer.bounds.size.x / 2 , transform.position.y , transform.position.z);
	specialEffectsHendler.ApplyEffect("playerExplosion", pos, gameObject); // create players explosion
	}
	if (soundSource) soundSource.PlayEffectOnPosition("destroySound");// play destroy sound
	}
	else
	{
	if(health > 0 && freezeTime <=0) specialEffectsHendler.ApplyEffect("hit", pos, gameObject);
	}//otherwise is just damaged
	
}

public void OnTriggerEnter2D(Collider2D otherCollider)// when unit is hit with shot
{
ShotParameters shotScript = otherCollider.gameObject.GetComponent<ShotParameters>(); // search if hit object has ShooParameters sctipt on it just to make sure that its shot

if (shotScript != null && this.isEnemy != shotScript.isEnemyShot) {// if hit object is a shot and belongs to the other side


// Behaviour type 1 plays the rocket impact sound whether or not the shield deflects the shot.
if (soundSource &&shotScript.behaviourType == 1) soundSource.PlayEffectOnPosition("rocketHitSound");
if (shiedlEnabled)
{
// Deflection hands the shot to the other side, so it can now hit its former shooter, and gives it
// a random heading between -160 and 160 degrees.
shotScript.isEnemyShot = !shotScript.isEnemyShot;
float angle = Random.Range(-160f,160f);
Quaternion rot = shotScript.transform.rotation;
Vector3 vec = rot.eulerAngles;
vec.z = angle;
rot.eulerAngles = vec;
shotScript.transform.rotation = rot;
if (gameObject.tag == "Enemy")
{
// A shot hitting a shielded enemy is turned a further 180 degrees and its damage is taken from
// shieldHealth; the shot itself is not destroyed.
float z = shotScript.transform.rotation.eulerAngles.z - 180;
Quaternion rotation = shotScript.transform.rotation;
Vector3 vector = rotation.eulerAngles;
vector.z = z;
rotation.eulerAngles = vector;
shotScript.transform.rotation = rotation;
shieldHealth -= shotScript.damage;
if (shieldHealth <= 0) ShieldDiasble();
}
// Each deflected shot keeps a quarter of its damage, rounded down by integer division: 10 becomes
// 2, and 3 becomes 0.
shotScript.damage = (int)Mathf.Floor(shotScript.damage / 4);
}
else
{
// Types 4 and 6 to 8 add a status effect before damage is applied; any other type only deals
// damage.
switch(shotScript.behaviourType)
{
case 4:
TeleportToRandomPosition();
break;
case 6:
ReduceMovementSpeed(shotScript.reduceCapabiliteisSec,6);
break;
case 7:
ReduceMovementSpeed(shotScript.reduceCapabiliteisSec,7);
break;
case 8:
ReduceMovementSpeed(shotScript.reduceCapabiliteisSec,8);
break;
}
// Damage is skipped while this component is disabled, but the shot is still destroyed.
if (enabled) Damage(shotScript.damage);// unit is damaged depending on shot parameters

Destroy(shotScript.gameObject);	// after hit destroy shot	
}
}

AttackField attackField = otherCollider.gameObject.GetComponent<AttackField>();

if (attackField != null && shiedlEnabled == true)
{
	// Pushes the unit away from the field's centre: 14 units per second to the left if the field
	// lies to its right, otherwise 7 to the right, plus 1 vertically away from the field.
	if(otherCollider.bounds.center.x > collider2D.bounds.center.x) rollBackVector.x = -14;
	else rollBackVector.x = 7;
	
	if(otherCollider.bounds.center.y > collider2D.bounds.center.y) rollBackVector.y =-1;
	else rollBackVector.y = 1;
		
	rollBackTime = 1;
	

}
}
public void Repair(int amount)
{
// For example, health 3, maxHealth 5 and amount 4 give 5, not 7.
if (health + amount <= maxHealth) health +=amount;
else health = maxHealth;
}

public void Freeze(float shieldLength) // shield works so player cannot pass through it
{
freezeTime = shieldLength;
shield.Shield(shieldLength);
circleCollider.enabled = true;
shiedlEnabled = true;
}
public int GetMaxHealth()
{
return maxHealth;
}

public void ShieldDiasble () {// deactivates shield
shiedlEnabled = false;
circleCollider.enabled = false;
freezeTime = 0;
// Only units tagged Enemy call StartShieldEnd.
if (gameObject.tag == "Enemy") shield.StartShieldEnd();
}

public int GetScore()
{
 return scoreGUI.GetScore();
}
public SpecialEffects GetScriptHelper()
{
return specialEffectsHendler;
}

public void TeleportToRandomPosition()
{
specialEffectsHendler.ApplyEffect("teleportIn",transform.position,null);
// The new position is drawn from viewport x 0.01–0.79 and y 0.055–0.965 at the unit's depth from
// the camera, and z is kept.
float distance = (transform.position - Camera.main.transform.position).z;
float leftBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.01f, 0.03f, distance)).x;
float rightBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.79f, 0.03f, distance)).x;
float bottomBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.03f,0.055f, distance)).y;
float upperBorder = Camera.main.ViewportToWorldPoint(new Vector3(0.03f,0.965f, distance)).y;
transform.position = new Vector3(Random.Range(leftBorder,rightBorder),Random.Range(bottomBorder,upperBorder),transform.position.z);
specialEffectsHendler.ApplyEffect("teleportOut",transform.position,gameObject);

}

public void ReduceMovementSpeed(float time, int type)
{
// Players pass every type on to StartCapabilityLimit; for enemies, type 6 limits movement, type 7
// limits firing, and any other type does nothing.
if (gameObject.tag == "Player"){
PlayerScript player = gameObject.GetComponent<PlayerScript>();
player.StartCapabilityLimit(time, type);}
else if ((gameObject.tag == "Enemy"))
{
if (type == 6) {
EnemyMovement enemy = gameObject.GetComponent<EnemyMovement>();
enemy.StartMovementLimit(time);
}
else if (type == 7)
{
EnemyScript enemyScript = gameObject.GetComponent<EnemyScript>();
enemyScript.StartFiringLimit(time);
}
}
}
}
