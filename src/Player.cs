/*
 * Moves the player from axis input and keeps the camera 10 units behind. It spins a child sword
 * whose size and spin speed, and the player's move speed, come from the colors of the ground tiles
 * it stands on. OnTriggerStay2D adds each overlapping tile's r, g and b into the temp fields, and
 * FixedUpdate turns those sums into stats and then clears them. HP drops on a boss sword trigger
 * or a boss body collision. R reloads scene 0 and Escape quits.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{
    public float swordLength;
    public float rotateSpeed;
    public float moveSpeed;
    public int maxHP;
    public int currentHP;


    Rigidbody2D rigi;

    Transform sword;

    Transform cameraTran;

    float tempSwordLength;
    float tempRotateSpeed;
    float tempMoveSpeed;

    public GameObject lose;
    public GameObject help;
    public GameObject panel;

   
    private void Awake()
    {
        rigi = GetComponent<Rigidbody2D>();
        sword = transform.GetChild(0);

        cameraTran = GameObject.Find("Main Camera").transform;
        currentHP = maxHP;

        // The temps start at 1 because the first FixedUpdate runs before any trigger callbacks,
        // giving swordLength 2, rotateSpeed 200 and moveSpeed 5.
        tempSwordLength = 1;
        tempRotateSpeed = 1;
        tempMoveSpeed = 1;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Time.timeScale is global and survives a scene load, so the 0.05 set on death has to
            // be undone here.
            Time.timeScale = 1f;
            SceneManager.LoadScene(0);
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
    }

    private void FixedUpdate()
    {
        if ( currentHP <= 0)
        {
            Time.timeScale = 0.05f;

            panel.SetActive(true);
            lose.SetActive(true);
            help.SetActive(true);

            // The renderer and collider are disabled instead of the GameObject, so Update keeps
            // running and R and Escape still work after death.
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            gameObject.GetComponent<Collider2D>().enabled = false;
            transform.GetChild(0).gameObject.SetActive(false);
        }

        cameraTran.position = transform.position - 10 *Vector3.forward; //카메라가 시야 앞으로 나가도록 설정하기

        // Standing on one tile with r 0.6, g 0.3 and b 0.6 gives swordLength 1.6, rotateSpeed 60
        // and moveSpeed 3.8. On no tile, all three sums are zero, so the sword stops spinning and
        // the speed is 2.
        swordLength = 1f + tempSwordLength;
        rotateSpeed = tempRotateSpeed * 200f;
        moveSpeed = 2f + tempMoveSpeed * 3f;

        sword.localScale = new Vector3(swordLength / 3, swordLength / 3, swordLength / 3);

        sword.transform.Rotate(0, 0, rotateSpeed * Time.fixedDeltaTime);

        rigi.velocity = new Vector2(Input.GetAxis("Horizontal") * moveSpeed, Input.GetAxis("Vertical") * moveSpeed);

        // Unity runs OnTriggerStay2D after FixedUpdate in each physics step, so the sums gathered
        // after this reset feed the next step.
        tempSwordLength = 0;
        tempRotateSpeed = 0;
        tempMoveSpeed = 0;
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.gameObject.tag == "GroundTile")
        {
            Debug.Log(collision.name);
            Debug.Log(collision.GetComponent<SpriteRenderer>().color);
            tempSwordLength += collision.GetComponent<SpriteRenderer>().color.r;
            tempRotateSpeed += collision.GetComponent<SpriteRenderer>().color.g;
            tempMoveSpeed += collision.GetComponent<SpriteRenderer>().color.b;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag=="BossSword")
        {
            Debug.Log(collision.gameObject.tag);
            currentHP--;
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag =="Boss")
        {
            Debug.Log(collision.gameObject.tag);
            currentHP--;
        }
    }
}
