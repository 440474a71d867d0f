/*
 * Reads Control Freak 2 axes and buttons into the Controller fields on each update.
 */
using UnityEngine;
using ControlFreak2;

public class PlayerInputManager : Controller {
    
    public override void UpdateInput() {
		moveX = CF2Input.GetAxis ("Horizontal");
        moveY = CF2Input.GetAxis("Vertical");

        Vector2 vector = new Vector2(moveX, moveY);
        // Normalising stretches every tilt to length 1. For example, (0.5, -0.6) becomes about
        // (0.64, -0.77), which passes the block threshold below; a zero vector stays zero.
        vector.Normalize();

        moveX = vector.x;
        moveY = vector.y;

        attack = CF2Input.GetButtonDown("ATK");
        ki = CF2Input.GetButtonDown("KI");
        teleport = CF2Input.GetButtonDown("TELEPORT"); 
        blockPress = moveY < -0.5f;
        blockHold = moveY < -0.5f;
        // Downward input only blocks and never moves the fighter down.
        if (moveY < 0) {
            moveY = 0;
        }
        charge = CF2Input.GetButton("CHARGE");
        screenTab = CF2Input.GetButtonDown("SCREEN_TAB");
    }

}
