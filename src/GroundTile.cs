using UnityEngine;

public class GroundTile : MonoBehaviour
{
    public SpriteRenderer sr;
    public float changeColorTime;
    public float timer;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        timer = changeColorTime;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if (timer >=changeColorTime)
        {
            timer = 0;
            float a = Random.value;
            // The clamp keeps a + b at most 1.5, so c is never negative and r + g + b always sums
            // to 1.5.
            float b = Mathf.Clamp(Random.value, 0, 1.5f - a);
            // Example: a = 0.9, b = 0.4 gives c = 0.2.
            float c = 1.5f - a - b;
            sr.color = new Color(a, b, c);
        }
    }
}
