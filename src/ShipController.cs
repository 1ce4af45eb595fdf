/*
 * Moves a ship along x through a cycle of four states. ARRIVING slides it in from x 6.4 to the
 * stop point at -4.58. STOP parks it there and notifies the wharf. DEPARTURE carries it out until
 * x -42, and AWAY hides it. SetShipState sets the position, visibility and sprite animation for
 * each state, and Update moves the ship only while it is ARRIVING or DEPARTURE. The first instance
 * to wake becomes the static singleton.
 */
using UnityEngine;

public class ShipController : MonoBehaviour {

	public enum ShipState
	{
		AWAY,
		ARRIVING,
		STOP,
		DEPARTURE
	}
	
	public GameObject shipSprite;
	
	private static ShipController instance;
	public static ShipController Instance { get { return instance; } }
	
	/// <summary>
	/// The speed is negative, so Translate always moves the ship toward lower x, both when it
	/// arrives and when it leaves.
	/// </summary>
	private const float SHIP_MAX_SPEED = -1;
	private const float SHIP_STAY_POS_X = -4.58f;
	private const float SHIP_IN_POS_X = 6.4f;
	private const float SHIP_OUT_POS_X = -42f;
	private const float SHIP_ACC_DISTANCE = 3f;
	private const float SHIP_MIN_ACC = 0.2f;

	private ShipState shipState;
	private StatePlayer animationPlayer;
	
	private SpriteSheetMovieClipBehaviour sprite;
	public PercentView swimAnimation;
	private float shipSpeed = SHIP_MAX_SPEED;
	private float speedMultiplier = 1f;
	
	void Awake()
	{
		// Passing true to GetComponentsInChildren includes inactive children, and the first clip
		// found is kept.
		if (instance == null) instance = this;		sprite = gameObject.GetComponentsInChildren<SpriteSheetMovieClipBehaviour> (true) [0]; 	}
	
	public ShipState GetShipState()
	{
		return shipState;
	}
	
	public void SetShipState(ShipState state)
	{
		switch (state)
		{
		case ShipState.AWAY:
						PlaySpriteAnimation(false);
			shipState = ShipState.AWAY;
			shipSprite.SetActive(false);
			break;
			
		case ShipState.ARRIVING:
						PlaySpriteAnimation(true);
			shipState = ShipState.ARRIVING;
			shipSprite.SetActive(true);
			// Arrival always starts from the fixed entry x, whatever the ship's previous position.
			transform.localPosition = new Vector3(SHIP_IN_POS_X, transform.localPosition.y, transform.localPosition.z);
			break;
			
		case ShipState.STOP:
						PlaySpriteAnimation(false);
			shipSprite.SetActive(true);
			shipState = ShipState.STOP;
			transform.localPosition = new Vector3(SHIP_STAY_POS_X, transform.localPosition.y, transform.localPosition.z);
			EntityWharf.instance.OnShipStop();
			break;
			
		case ShipState.DEPARTURE:
						PlaySpriteAnimation(true);
			shipSprite.SetActive(true);
			shipState = ShipState.DEPARTURE;
			break;
		}
		
	}
	
	private void PlaySpriteAnimation(bool play){
		// Playing starts from frame 2 and stopping rests on frame 0, and the clip's Awake is rerun
		// after its fields change.
		if (sprite == null) return;		if (play) {			sprite.gotoAndStopFrame = 2;			sprite.playing = true;		} else {			sprite.gotoAndStopFrame = 0;			sprite.playing = false;		}		sprite.Awake();
	}
	
	private void MoveShip()
	{
		// Within 3 units on either side of the stop point the ship slows in proportion to its
		// distance: 1.5 units away gives a multiplier of 0.5, clamped between 0.2 and 1. Outside
		// that band it moves at full speed.
		float shipDistance = transform.localPosition.x - SHIP_STAY_POS_X;
		if ((shipDistance >= -SHIP_ACC_DISTANCE && transform.localPosition.x <= SHIP_STAY_POS_X)
		    || (shipDistance <= SHIP_ACC_DISTANCE && transform.localPosition.x >= SHIP_STAY_POS_X))
		{
			//show arrival notification when ship is still moving for arrival
			if (shipState == ShipState.ARRIVING)
				EntityWharf.instance.showArrivalNotification = true;
			
			if (shipDistance < 0) shipDistance = -shipDistance;
			speedMultiplier = shipDistance / SHIP_ACC_DISTANCE;
			// Departure begins at the stop point, where the distance is 0. Without this floor the
			// multiplier would be 0 and the ship would never move.
			if (speedMultiplier < SHIP_MIN_ACC)
				speedMultiplier = SHIP_MIN_ACC;
			if (speedMultiplier > 1)
				speedMultiplier = 1;
		}
		else
		{
			speedMultiplier = 1;
		}
		
		transform.Translate(speedMultiplier * shipSpeed * Time.deltaTime, 0, 0);
	}
	
	void Update()
	{
		
		if (shipState == ShipState.ARRIVING)
		{
			MoveShip();
			// Arrival ends once x reaches or passes -4.58, and SetShipState then snaps the ship
			// exactly onto the stop point, removing any overshoot.
			if (transform.localPosition.x <= SHIP_STAY_POS_X)
			{
				SetShipState(ShipState.STOP);
				if (SoundControl.instance.enableSounds)
					audio.Play();
			}
		}
		else if (shipState == ShipState.DEPARTURE)
		{
			MoveShip();
			// Departure ends once the ship passes x -42, where it is hidden.
			if (transform.localPosition.x <= SHIP_OUT_POS_X)
				SetShipState(ShipState.AWAY);
		}
	}
}
