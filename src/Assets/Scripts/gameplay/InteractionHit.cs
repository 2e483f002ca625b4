/// <summary>
/// One scheduled hit: start time in audio seconds, how long it stays open, and a weight that
/// defaults to 1.
/// </summary>
public class InteractionHit {
	public float timeLocation;
	public float duration;
	public int value =1;



	public InteractionHit(float timeLocation,float duration){
		this.timeLocation = timeLocation;
		this.duration = duration;
	}

	public InteractionHit(float timeLocation,float duration , int value) : this (timeLocation , duration) {
		this.value = value;
	}


}
