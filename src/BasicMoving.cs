using UnityEngine;

/// <summary>
/// Player-driven character: axis input sets velocity and Space attacks on a cooldown.
/// </summary>
public class BasicMoving : BasicCharacter
{
    public Rigidbody2D rigidbodylk;

    public float timeAttack = 1;
    float timeAttackCurrent;
    // Start is called before the first frame update
    void Start()
    {
        // Runs the base Start too, so animator and currentHP are set there.
        base.Start();
        timeAttackCurrent = timeAttack;
    }

    // Update is called once per frame
    public void Update()
    {
        base.Update();
        Vector3 direction = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0f);


        float horizontal = Input.GetAxis("Horizontal");

        float vertical = Input.GetAxis("Vertical");
        animator.SetFloat("Magnitude", direction.magnitude);
        // Direction parameters keep their last value when input stops, so idle animation faces the
        // last move.
        if (System.Math.Abs(horizontal) > 0 || System.Math.Abs(vertical) > 0)
        {
            animator.SetFloat("Horizontal", horizontal);
            animator.SetFloat("Vertical", vertical);
        }

        timeAttackCurrent -= Time.deltaTime;
        // Space attacks only after the cooldown expires, then resets it to timeAttack.
        if (Input.GetKey(KeyCode.Space) && timeAttackCurrent < 0)
        {
            AttackCharacter();
            animator.SetTrigger("DoAttack");
            timeAttackCurrent = timeAttack;
        }


        // Movement runs at five units per second per axis unless an action pins the character.
        if (!InAction)
        {
            rigidbodylk.velocity = new Vector2(direction.x * 5, direction.y * 5);
        }
        else
        {
            rigidbodylk.velocity = new Vector2(0, 0);
        }

    }
}
