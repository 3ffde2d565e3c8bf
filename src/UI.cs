/*
 * Each frame, sets the width of two health bars to current HP divided by max HP, times 400. Awake
 * finds each bar as the first child of this object's first and second children, and finds Boss and
 * Player by object name.
 */
using UnityEngine;

public class UI : MonoBehaviour
{
    public RectTransform bossBar;
    public RectTransform playerBar;

    public Boss boss;
    public Player player;

    private void Awake()
    {
        bossBar = transform.GetChild(0).GetChild(0).GetComponent<RectTransform>();
        playerBar = transform.GetChild(1).GetChild(0).GetComponent<RectTransform>();

        boss = GameObject.Find("Boss").GetComponent<Boss>();
        player = GameObject.Find("Player").GetComponent<Player>();
    }

    private void Update()
    {
        // The float cast avoids integer division, so 7 of 10 HP gives a width of 280 instead of 0.
        bossBar.sizeDelta = new Vector2((float)boss.currentHP / boss.maxHP *400, 50);
        playerBar.sizeDelta = new Vector2((float)player.currentHP / player.maxHP *400, 50);
    }
}
