/*
 * Moves the object across a region set by two offsets from its starting position. After a random
 * wait it picks a random point along height and a random direction, then slides the full length
 * offset, facing 120 or 240 degrees. When the slide ends it waits again.
 */
using UnityEngine;

public class DogPowerups : MonoBehaviour {
	
	public Vector3 length;
	public Vector3 height;
	
	Vector3 basePosition;
	Vector3 startPosition;
	Vector3 endPosition;
	bool isFlying;
	float timeBetweenFlights;
	float flightTimer;
	/// <summary>
	/// flightTimer grows by 0.1 per second, so a full flight takes about 10 seconds.
	/// </summary>
	float flightSpeed = 0.1f;
	
	/// <summary>
	/// Draws the region's bottom, side and top edges in the scene view.
	/// </summary>
	void OnDrawGizmos() {
		Debug.DrawLine(transform.position, transform.position+length, Color.red);
		Debug.DrawLine(transform.position, transform.position+height, Color.blue);
		Debug.DrawLine(transform.position+height, (transform.position+height)+length, Color.red);
	}
	
	void Start () {
		basePosition = transform.position;
		// The first wait is 1 to 4 seconds; StopFlight sets later waits to 2 to 6 seconds.
		timeBetweenFlights = UnityEngine.Random.Range(1.0f, 4.0f );	
	}
	
	void Update () {
	
		if (!isFlying) {
			timeBetweenFlights -= Time.deltaTime;
			if (timeBetweenFlights <= 0) {
				SetUpNewFlight();
			}
			return;
		}
		
		// Clamping lets flightTimer land exactly on 1, so the equality check below ends the
		// flight.
		flightTimer = Mathf.Clamp( flightTimer + Time.deltaTime * flightSpeed, 0, 1 );
		
		if (flightTimer == 1) {
			StopFlight();
		}
		
		transform.position = Vector3.Lerp(startPosition, endPosition, flightTimer);
		Debug.DrawLine(startPosition, endPosition, Color.yellow);
		
	}
	
	void SetUpNewFlight() {
		isFlying = true;
		flightTimer = 0;
		
		// Integer Range excludes its maximum, so this yields 0 or 1, and each direction has an
		// even chance.
		if (UnityEngine.Random.Range(0,2)==0) {
			startPosition = basePosition + (height * UnityEngine.Random.value);
			endPosition = startPosition + length;
			transform.rotation = Quaternion.Euler(0, 120, 0);
		}
		else {
			endPosition = basePosition + (height * UnityEngine.Random.value); 
			startPosition = endPosition + length;
			transform.rotation = Quaternion.Euler(0, 240, 0);
		}
	}
	
	void StopFlight() {
		isFlying = false;
		flightTimer = 0;
		timeBetweenFlights = UnityEngine.Random.Range(2.0f, 6.0f );
	}
}
