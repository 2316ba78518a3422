using UnityEngine;

/// <summary>
/// Bomb expanding to blast radius, the expansion velocity is unchangable
/// </summary>
public class Bomb : MonoBehaviour
{
    public int damage = 1; //dealt damage,
    public bool isEnemyShot; // only enemey aircraftes need to be explicity set as enemy shots; boss shoot bombs he himslef and player cant
    public float blastRadius; // World space radius after the bomb stopes growing
    public float blastSpeed = 70; // - per second how mush will the radius be increased;

    CircleCollider2D cirCol;
    float blastDistance;
    AudioSource blastSound;

    void Awake()
    {
        //sound loader
        blastSound = GetComponent<AudioSource>();
        if (blastSound && Options.sound) blastSound.Play();
    }
	
    void Start()
    {
        cirCol = GetComponent(typeof(CircleCollider2D)) as CircleCollider2D;
        float distanceZ = (transform.position - Camera.main.transform.position).z;


        if (blastRadius == 0)
	       blastRadius = Camera.main.ViewportToWorldPoint(new Vector3(1, 0, distanceZ)).x - Camera.main.ViewportToWorldPoint(new Vector3(0, 0, distanceZ)).x;

        transform.localScale = new Vector3(0, 0, 1);
    }
    void Update()
    {
        //Only Radis smaller than the horizontal bounds extents of the circle collider can be set giving reason for using this method
        if (cirCol.renderer.bounds.size.x / 2 <= blastRadius)
            transform.localScale += new Vector3(blastSpeed * Time.deltaTime, blastSpeed * Time.deltaTime, 0f);
        else if (cirCol.renderer.bounds.size.x / 2 >= blastRadius)
            Destroy(gameObject); // Kill the gameobject once radius is bigger than the blast
    }

    void OnTriggerEnter2D(Collider2D otherCollider)
    {
        Health health = otherCollider.gameObject.GetComponent<Health>();

        if (health != null && health.transform.renderer.IsVisibleFrom(Camera.main) && isEnemyShot != health.isEnemy)
                health.Damage(damage);
    }
}
