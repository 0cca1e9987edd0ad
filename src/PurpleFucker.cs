using UnityEngine;

public class PurpleFucker : MonoBehaviour
{
    public float speed;
    float alpha = 1;
    float alphaTarget = 1;
    public float size;
    SpriteRenderer sprite;

    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        alpha = Mathf.MoveTowards(alpha, alphaTarget, speed * Time.deltaTime);

        if (alpha == alphaTarget)
        {
            alphaTarget = Random.Range(0, 10) / 10f;
        }

        sprite.color = new Color(1, 1, 1, alpha);
        transform.localScale = new Vector3(alpha * size, alpha * size, 1);
    }
}
