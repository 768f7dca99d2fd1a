// Stand-ins for the host game's own classes that the scripts call (its player, Baldi, game
// controller, doors, NPCs, camera, windows and slider): plain MonoBehaviours with those members.
using System.Collections.Generic;
using UnityEngine;

public class PlayerScript : MonoBehaviour
{
    public float walkSpeed = 10f;
    public float runSpeed = 16f;
    public float stamina = 100f;
    public float maxStamina = 100f;
    public bool slateskin;
    public bool inChalkEraser;
    public bool charging;
    public bool jumpRope;
    public string guiltType;
    public float guilt;

    /// <summary>Moves the player forward at runSpeed for this frame.</summary>
    public void ForceMoveForward()
    {
        charging = true;
        transform.position += transform.forward * runSpeed * Time.deltaTime;
    }

    public void ResetGuilt(string type, float amount)
    {
        guiltType = type;
        guilt = amount;
    }

    public void DeactivateJumpRope() => jumpRope = false;
}

public class BaldiScript : MonoBehaviour
{
    public float speed = 75f;
    public float baldiWait = 3f;
    public bool seesPlayer;
    public List<(Vector3 position, float priority)> heard = new List<(Vector3, float)>();

    public void Hear(Vector3 position, float priority) => heard.Add((position, priority));
}

public class GameControllerScript : MonoBehaviour
{
    public int notebooks;
    public int maxNotebooks = 7;
    public int exitsReached;
}

public class SwingingDoorScript : MonoBehaviour
{
    public float lockTime;
    public bool locked => lockTime > 0;

    public void LockDoor(float time) => lockTime = time;

    void Update()
    {
        if (lockTime > 0) lockTime -= Time.deltaTime;
    }
}

public class FirstPrizeScript : MonoBehaviour
{
    public float normSpeed = 5f;
    public float runSpeed = 100f;
    public bool crazy;

    public void GoCrazy() => crazy = true;
}

public class PlaytimeScript : MonoBehaviour
{
    public bool disappointed;

    public void Disappoint() => disappointed = true;
}

/// <summary>Keeps the camera at the player's position plus offset.</summary>
public class CameraScript : MonoBehaviour
{
    public GameObject player;
    public Vector3 offset = new Vector3(0f, 1f, 0f);

    void Update() => transform.position = player.transform.position + offset;
}

public class WindowScript : MonoBehaviour
{
    public bool broken;

    public void BreakWindow() => broken = true;
}

/// <summary>The menu's volume slider, from 0 to 10.</summary>
public class SliderCustom : MonoBehaviour
{
    public float value = 10f;
}
