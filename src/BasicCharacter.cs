/*
 * Base for characters with hit points: Start caches the Animator and Rigidbody2D and fills
 * currentHP, AttackCharacter damages each collider near it, and lethal damage starts the dying
 * animation, after which further hits are ignored.
 */
using UnityEngine;
[RequireComponent(typeof(Rigidbody2D), typeof(Animator))]
public class BasicCharacter : MonoBehaviour {
    public float speed = 1;
    public float attackRange = 2;
    public int maxHP = 10;
    public int hurtHP = 5;
    public Transform targetCharacter;

    public int attackDamage;
    public LayerMask whatIsEnemies;
    public Animator animator;
    Rigidbody2D rb;
    public Vector2 moveVector;
    public bool InAction;

    public bool isDying;
    public int currentHP;

    protected void Start () {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        currentHP = maxHP;
    }
	
	public void Update () {
        if (isDying) {
            return;
        }
	}
    public void AttackCharacter() {
        Collider2D[] damageEnemies = Physics2D.OverlapCircleAll(transform.position, attackRange, whatIsEnemies);
        foreach (var enemy in damageEnemies) {
            enemy.GetComponent<BasicCharacter>().TakeDamage(attackDamage);
        }
    }
    /// <summary>
    /// Returns the HP left, which can go below zero; e.g. 10 HP hit for 4 three times gives 6, 2,
    /// then -2 and starts dying.
    /// </summary>
    public int TakeDamage(int damage) {
        if (isDying) {
            return 0;
        }
        Debug.Log("Take Damage!");
        currentHP = currentHP - damage;

        if (currentHP <= 0) {
            //Die
            DestroyImmediate(GetComponent<Collider2D>());
            isDying = true;
            animator.SetTrigger("Dying");
        }
        return currentHP;
    }
}
