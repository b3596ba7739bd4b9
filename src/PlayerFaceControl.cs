/*
 * Animates a face by shifting texture offsets on the renderer's face and eyes materials. Update
 * runs one mode per frame in a fixed priority: the woo animation if SayWoo was called, otherwise
 * talking frames between StartTalking and StopTalking, otherwise random blinking. The eyes
 * material is the third material when there are three, and otherwise the same material as the
 * face. smilePosition holds the open and blinking cells.
 */
using UnityEngine;

public class PlayerFaceControl : MonoBehaviour
{
	internal Vector2 []  smilePosition;
	FacePosition currentFace;
	float blinkTime;
	float eyesOpenTime;
	bool isBlinking;
	float blinkTimer;
	float eyesOpenTimer;
	Material faceMaterial;
	Material eyesMaterial;

	//talking state
	Vector2[] talkingPosition1;
	Vector2[] talkingPosition2;

	Vector2[] wooPositionsOn;

	bool isWoo;
	bool wooOn;
	float wooTimer;
	float wooTotalTime;
	int wooPosition;

	bool isTalking;
	float talkTimer;
	int talkPosition;
	int talkSequence;

	void Awake ()
	{
		smilePosition = new Vector2[] {new Vector2 (0f, 0f),new Vector2 (0.25f, 0),
		};

		talkingPosition1 = new Vector2[] {
			new Vector2 (0f, 0.5f),
			new Vector2 (0.25f, 0.5f),
			new Vector2 (0.5f, 0.5f),
			new Vector2 (0.75f, 0.5f),
		};
		talkingPosition2 = new Vector2[] {
			new Vector2 (0f, 0.25f),
			new Vector2 (0.25f, 0.25f),
			new Vector2 (0.5f, 0.25f),
			new Vector2 (0.75f, 0.25f),
		};

		wooPositionsOn = new Vector2[] {
			new Vector2 (0f, 0f),
			new Vector2 (0.25f, 0.75f),
			new Vector2 (0.5f, 0.75f),
			new Vector2 (0.75f, 0.75f),
		};

		isBlinking = false;
		blinkTime = 0.1f;
		eyesOpenTime = 0.2f;
		blinkTimer = blinkTime;
		eyesOpenTimer = eyesOpenTime;
		// Reading renderer.materials gives per-renderer material instances, so the offsets set
		// here don't change other objects that share the asset.
		faceMaterial = renderer.materials [1];
		if (renderer.materials.Length == 3) {
			eyesMaterial = renderer.materials [2];
		} else {
			eyesMaterial = renderer.materials [1];
		}
		currentFace = FacePosition.Smiling;

		talkTimer = 0.1f;
		talkPosition = 0;
		talkSequence = 0;
	}

	void Update ()
	{
		if (isWoo) {
			// The woo steps forward one cell every 0.05 s to the last cell and holds there until 1
			// s has passed in total. It then steps back down through index 0 and ends.
			if (!wooOn) {
				wooTimer += Time.deltaTime;
				if (wooTimer >= 0.05f) {
					faceMaterial.SetTextureOffset ("_MainTex", wooPositionsOn [wooPosition]);
					wooPosition++;
					if (wooPosition == wooPositionsOn.Length) {
						wooPosition = wooPositionsOn.Length -1;
					}
					wooTimer = 0;
				}
				wooTotalTime += Time.deltaTime;
				if (wooTotalTime > 1f) {
					wooOn = true;
					wooTimer = 0;
				}
			} else {
				wooTimer += Time.deltaTime;
				if (wooTimer >= 0.05f) {
					faceMaterial.SetTextureOffset ("_MainTex", wooPositionsOn [wooPosition]);
					wooPosition--;
					if (wooPosition == -1) {
						isWoo = false;
					}
					wooTimer = 0;
				}
			}
		} else {
			//if talking, do that
			if (isTalking) {
				talkTimer -= Time.deltaTime;
				if (talkTimer <= 0) {
					talkTimer = 0.1f;
					talkPosition++;
					// After each four-frame cycle, a random value of 0 or 1 picks which row of
					// talking cells plays next.
					if (talkPosition == talkingPosition1.Length) {
						talkPosition = 0;
						talkSequence = Random.Range (0, 2);

					}
					if (talkSequence == 0) {
						faceMaterial.SetTextureOffset ("_MainTex", talkingPosition1 [talkPosition]);
					} else {
						faceMaterial.SetTextureOffset ("_MainTex", talkingPosition2 [talkPosition]);
					}
				}

			} else {
				//otherwise do blinking
				if (isBlinking) {
					blinkTimer -= Time.deltaTime;
					if (blinkTimer <= 0) {
						isBlinking = false;
						blinkTimer = blinkTime;
						SetBlink (false);
					}
				} else {
					eyesOpenTimer -= Time.deltaTime;
					if (eyesOpenTimer <= 0) {
						isBlinking = true;
						// Eyes stay open for 0.2 s plus a random 0 to 6 s between blinks, and each
						// blink lasts 0.1 s.
						eyesOpenTimer = eyesOpenTime + Random.Range (0f, 6f);
						SetBlink (true);
					}
				}	
			}
		}

	}

	internal void SetBlink (bool blink)
	{
		// Only changes the eyes while currentFace is Smiling, which Awake sets and nothing in this
		// class changes.
		if (currentFace == FacePosition.Smiling) {
			if (blink) {
				eyesMaterial.SetTextureOffset ("_MainTex", smilePosition [1]);
			} else {
				eyesMaterial.SetTextureOffset ("_MainTex", smilePosition [0]);
			}
		}
	}

	internal void StartTalking ()
	{
		isTalking = true;
	}

	internal void StopTalking ()
	{
		if (!isTalking) {
			return;
		}
		isTalking = false;
		// Returns the face to the smile cell so the mouth doesn't stay on a talking frame.
		faceMaterial.SetTextureOffset ("_MainTex", smilePosition [0]);
	}

	internal void SayWoo ()
	{
		// Resets wooPosition, wooTimer and wooTotalTime so each woo starts from the first cell.
		isWoo = true;
		wooOn = false;
		wooPosition = 0;
		wooTimer = 0;
		wooTotalTime = 0;
	}
}
