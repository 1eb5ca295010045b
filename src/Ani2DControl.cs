/*
 * Drives a 2D character's animation from currentDirectionSpeed: its size sets the animator's
 * SpeedMove and its sign decides which way the sprite is mirrored.
 */
using UnityEngine;

public class Ani2DControl : BasicCharacter {
	public bool rightFacing = true;
    public float currentDirectionSpeed = 0;

    public void Update () {
        base.Update();

        if (isDying) {
            return;
        }
        // The sign is inverted, so a negative speed means facing right; e.g. -0.3 faces the sprite
        // right and sets SpeedMove to 3.
        var directionSpeed = -currentDirectionSpeed;
        animator.SetFloat("SpeedMove", Mathf.Abs(currentDirectionSpeed * 10));

            if (directionSpeed > 0 & !rightFacing) {
                Flip();
            }
            else if (directionSpeed < 0 && rightFacing) {
                Flip();
            }
	}

    public void Flip()
    {
        // Switch the way the player is labelled as facing
        rightFacing = !rightFacing;

        // Multiply the player's xScale by -1
        var xScale = transform.localScale;
        xScale.x *= -1;
        transform.localScale = xScale;
    }
}
