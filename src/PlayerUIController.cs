/*
 * Bridges UI buttons to MyPlayerController. Button callbacks store a direction and pressed flag,
 * and FixedUpdate turns them each step into SetVelocityX with +1, -1 or 0. The other callbacks
 * forward state-change requests.
 */
using UnityEngine;

public class PlayerUIController : MonoBehaviour {
    public MyPlayerController player;

    public enum Direction { forward, back, none };

    public bool IsPressed = false;
    public Direction direction = Direction.none;

	// Use this for initialization
	void Start () {
        direction = Direction.none;
        player = GetComponent<MyPlayerController>();
	}
	
	public void MoveForward()
    {
        direction = Direction.forward;
        IsPressed = true;
    }

    public void MoveBack()
    {
        direction = Direction.back;
        IsPressed = true;
    }

    public void NoMove()
    {
        direction = Direction.none;
        IsPressed = false;
    }

    public void Walk(float value)
    {
        // The next fixed step overwrites this value unless IsPressed is true with direction none.
        player.SetVelocityX(value);
    }

    public void Jump()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.jump);
    }

    public void Attack()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.attack);
    }

    public void Idle()
    {
        // Clearing input first keeps FixedUpdate from pushing a velocity again after the idle
        // request.
        NoMove();
        player.OnStateChange(MyPlayerController.CharacterStates.idle);
    }

    public void Hit()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.hit);
    }

    public void Attack_2()
    {
        player.OnStateChange(MyPlayerController.CharacterStates.attack);
    }

    public void FixedUpdate()
    {
        if (IsPressed)
        {
            // A pressed flag with direction none sets nothing and leaves the last velocity in
            // place.
            switch (direction)
            {
                case Direction.forward:
                    player.SetVelocityX(1);
                    break;

                case Direction.back:
                    player.SetVelocityX(-1);
                    break;
                

            }


        }
        else
        {
            player.SetVelocityX(0);
        }
    }
}
