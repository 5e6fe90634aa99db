/*
 * Keeps a 2D rigidbody moving. It gives the body a random impulse at start, and gives it a new one
 * whenever both velocity components drop below 0.2 in magnitude.
 */
using UnityEngine;

public class BouncingBall : MonoBehaviour {
    Rigidbody2D rb;
    Vector2 direction;
    public float startSpeed;
    // Use this for initialization
    void Start () {
	    rb = GetComponent<Rigidbody2D>();
        AddRandomForce();
	}
	
	// Update is called once per frame
	void Update () {
        if(Mathf.Abs(rb.velocity.x) < .2f && Mathf.Abs(rb.velocity.y) < .2f)
        {
            AddRandomForce();
        }
	}

    void AddRandomForce()
    {
        float angle = 0;
        // An angle of exactly zero is drawn again.
        while(angle == 0)
        {
            angle = Random.Range(0, 2 * Mathf.PI);
        }
        direction = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle));
        direction.Normalize();
        // The impulse size is half of startSpeed. For example, a startSpeed of 4 gives an impulse
        // of 2 in the chosen direction.
        direction = direction * startSpeed / 2;
        rb.AddForce(direction, ForceMode2D.Impulse);
    }
}
