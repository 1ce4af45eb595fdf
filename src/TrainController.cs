using UnityEngine;

/// <summary>
/// The railway train. ARRIVING moves it from spawnPoint to stopPoint in travelTime seconds; on
/// stopping it tells the tutorial (TO_TRAIN_STOP). DEPARTURE drives on as far again, then AWAY.
/// </summary>
public class TrainController : MonoBehaviour {
	public enum TrainState {
		ARRIVING,
		STOP,
		DEPARTURE,
		AWAY
	}
	
	private static TrainController instance;
	public static TrainController Instance { get { return instance; } }
	
	public Transform spawnPoint;
	public Transform stopPoint;
	public float travelTime = 3f;
	
	private TrainState state = TrainState.AWAY;
	private float speed;
	
	void Awake(){
		instance = this;
	}
	
	public void SetTrainState(TrainState newState){
		state = newState;
		speed = Vector3.Distance(spawnPoint.position, stopPoint.position) / travelTime;
		switch(newState){
		case TrainState.ARRIVING:
		case TrainState.AWAY:
			transform.position = spawnPoint.position;
			break;
		case TrainState.STOP:
			transform.position = stopPoint.position;
			Training.changeState(EnableAction.TO_TRAIN_STOP);
			break;
		}
	}
	
	void Update(){
		if(state == TrainState.ARRIVING){
			transform.position = Vector3.MoveTowards(transform.position, stopPoint.position, speed * Time.deltaTime);
			if(transform.position == stopPoint.position){
				SetTrainState(TrainState.STOP);
			}
		}
		else if(state == TrainState.DEPARTURE){
			Vector3 away = stopPoint.position * 2 - spawnPoint.position;
			transform.position = Vector3.MoveTowards(transform.position, away, speed * Time.deltaTime);
			if(transform.position == away){
				SetTrainState(TrainState.AWAY);
			}
		}
	}
}
