/*
 * Makes the boss wander and spin, and tracks its HP. Every changeDirTime seconds it picks a random
 * point and moves its Rigidbody2D toward that point at moveSpeed. Touching an "Edge" collider
 * makes it pick a new point on the next frame. At zero HP it slows time, shows the win panels and
 * deactivates itself.
 */
using UnityEngine;

public class Boss : MonoBehaviour
{
    public float rotateSpeed;
    public float moveSpeed;
    public float timer;
    public float changeDirTime;
    public int maxHP;
    public int currentHP;

    Rigidbody2D rigi;
    public Vector3 targetPosi;
    public Vector3 targetDir;

    public GameObject win;
    public GameObject help;
    public GameObject panel;

    private void Awake()
    {
        rigi = GetComponent<Rigidbody2D>();
        currentHP = maxHP;
        // Starting the timer full makes the first Update pick a target at once. Without it,
        // targetDir stays zero and the boss stands still for a whole interval.
        timer = changeDirTime;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (currentHP <= 0)
        {
            Time.timeScale = 0.05f;
            panel.SetActive(true);
            win.SetActive(true);
            help.SetActive(true);
            gameObject.SetActive(false);
        }

        timer += Time.deltaTime;

        transform.Rotate(0, 0, rotateSpeed * Time.deltaTime);

        // This uses the direction from the previous pick, so a new direction takes effect on the
        // next frame.
        rigi.velocity = targetDir * moveSpeed;

        if (timer >= changeDirTime)
        {
            timer = 0;
            // Random.Range with int arguments excludes the maximum, so each coordinate is a whole
            // number from -20 to 19.
            targetPosi = new Vector3(Random.Range(-20, 20), Random.Range(-20, 20), 0);
            targetDir = Vector3.Normalize(targetPosi - transform.position);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Edge")
        {
            timer = changeDirTime;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag=="PlayerSword")
        {
            Debug.Log(collision.gameObject.tag);
            currentHP--;
        }
    }
}
