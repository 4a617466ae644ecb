/*
 * Turns a Rewired Player's axes into cached per-frame movement and aim state. update must run each
 * frame before the getters are read. It clears the button flags, reads the move axes and rescales
 * them past the dead zone, then reads the fire axes, turns them into a unit aim direction and sets
 * the shooting flag. The enable and block setters make the stick reads return zero, which update
 * then treats as no input.
 */
using UnityEngine;
using Rewired;

public class PlayerController
{
    public enum Type
    {
        Keyboard_And_Mouse,
        Gamepad
    };
    public int playerId;
    Player player;
    /// <summary>
    /// Minimum stick magnitude, between 0 and 1, that counts as input. It is used for both sticks.
    /// </summary>
    float joystickDeadZone;

    private Vector3 _vDirShoot = new Vector3();
    private Vector3 _vDirWalk = new Vector3();
    private bool _bShootingState;
    /// <summary>
    /// Like _bOdin, this is cleared on every update by reset.
    /// </summary>
    private bool _bJump;
    private bool _bOdin;

    private bool leftJoystickEnabled = true;
    private bool rightJoystickEnabled = true;
    private bool rightJoystickBlocked = false;

    private Type type = Type.Keyboard_And_Mouse;


    public PlayerController(Player player, float joystickDeadZone)
    {
        this.player = player;
        this.joystickDeadZone = joystickDeadZone;
        reset();
    }

    public void reset()
    {
        _bShootingState = false;
        _bJump = false;
        _bOdin = false;
    }

    public void setType(Type value)
    {
        type = value;
    }

    public void update()
    {
        reset();
        Vector3 joystickLeftDirection = getMovement();

        float maxInput = 1f;
        float joyMag = joystickDeadZone;

        // Clamps to length 1. Past the dead zone, the length is remapped so the output starts at 0
        // at the dead zone edge and reaches 1 at full tilt. For example, with a dead zone of 0.2
        // and input 0.6, the result is (0.6−0.2)/(1−0.2) = 0.5.
        joystickLeftDirection = Vector3.ClampMagnitude(joystickLeftDirection, maxInput);

        if (joystickLeftDirection.magnitude > joyMag)
        {
            joystickLeftDirection = joystickLeftDirection.normalized * ((joystickLeftDirection.magnitude - joyMag) / (maxInput - joyMag));
            setWalkDirection(joystickLeftDirection);
        }
        else
        {
            setWalkDirection(Vector3.zero);
        }

        Vector3 joystickRightDirection = getFire();
        // Aim is tested on the raw, unclamped magnitude, then normalized, so any aim past the dead
        // zone becomes a unit vector with no rescaling.
        if (joystickRightDirection.magnitude > joystickDeadZone)
        {
            joystickRightDirection.Normalize();
            setShootDirection(joystickRightDirection);
            setShootingState(true);
        }
        else
        {
            setShootDirection(Vector3.zero);
            setShootingState(false);
        }
    }
    //--------------------------------------------------------------------------------
    public Vector3 getShootDirection()
    {
        return _vDirShoot;
    }

    //--------------------------------------------------------------------------------
    public void setShootDirection(Vector3 value)
    {
        // Copies the components into the existing field. Vector3 is a struct, so callers of the
        // getter get their own copy either way.
        _vDirShoot.x = value.x;
        _vDirShoot.y = value.y;
        _vDirShoot.z = value.z;
    }

    //--------------------------------------------------------------------------------
    public Vector3 getWalkDirection()
    {
        return _vDirWalk;
    }

    //--------------------------------------------------------------------------------
    public void setWalkDirection(Vector3 value)
    {
        _vDirWalk.x = value.x;
        _vDirWalk.y = value.y;
        _vDirWalk.z = value.z;
    }

    //--------------------------------------------------------------------------------
    public bool isShooting()
    {
        return _bShootingState;
    }

    //--------------------------------------------------------------------------------
    public void setShootingState(bool value)
    {
        _bShootingState = value;
    }

    //--------------------------------------------------------------------------------
    public bool isJumping()
    {
        return _bJump;
    }

    //--------------------------------------------------------------------------------
    public bool isOdining()
    {
        return _bOdin;
    }

    //--------------------------------------------------------------------------------
    public Vector3 getMovement()
    {
        if (!leftJoystickEnabled)
        {
            return Vector3.zero;
        }

        Vector3 shootDirection;
        // Both branches read the same move axes, so the controller type does not change movement.
        if (type == Type.Keyboard_And_Mouse)
        {
            shootDirection = new Vector3
            (
            player.GetAxis("Move Horizontal"),
            0.0f,
            player.GetAxis("Move Vertical")
            );
        }
        else
        {
            shootDirection = new Vector3
                (
                player.GetAxis("Move Horizontal"),
                0.0f,
                player.GetAxis("Move Vertical")
                );
        }

        return shootDirection;
    }

    //--------------------------------------------------------------------------------
    public Vector3 getFire()
    {
        // Disabling and blocking are separate flags, so either one alone zeroes the aim without
        // changing the other.
        if (!rightJoystickEnabled)
        {
            return Vector3.zero;
        }

        if (rightJoystickBlocked)
        {
            return Vector3.zero;
        }

        if (type == Type.Keyboard_And_Mouse)
        {
            Vector3 mouseDirection;
            if (Input.GetMouseButton(0) && Input.touchCount < 1)
            {
                mouseDirection = new Vector3(Input.mousePosition.x - 0.5f * Screen.width, 0.0f, Input.mousePosition.y - 0.5f * Screen.height);
                mouseDirection.Normalize();
            }
            else
            {
                mouseDirection = Vector3.zero;
            }

            Vector3 shootDirection;
            // For keyboard and mouse, the returned aim also comes from the fire axes.
            shootDirection = new Vector3
            (
            player.GetAxis("Fire Horizontal"),
            0.0f,
            player.GetAxis("Fire Vertical")
            );

            return shootDirection;
        }
        else
        {
            Vector3 shootDirection;
            shootDirection = new Vector3
                (
                player.GetAxis("Fire Horizontal"),
                0.0f,
                player.GetAxis("Fire Vertical")
                );

            return shootDirection;

        }

    }

    public void setActiveRightJoystick(bool bActive)
    {
        rightJoystickEnabled = bActive;
    }

    public void setActiveLeftJoystick(bool bActive)
    {
        leftJoystickEnabled = bActive;
    }

    public void setBlockedRightStick(bool bBlocked)
    {
        rightJoystickBlocked = bBlocked;
    }
    //--------------------------------------------------------------------------------
}
