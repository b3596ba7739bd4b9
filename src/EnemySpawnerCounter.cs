/*
 * Shows a number from 0 to 19 by shifting the digit texture, then plays a shockwave effect.
 */
using UnityEngine;

public class EnemySpawnerCounter : MonoBehaviour {
	FXFade myShockwave;
	void Awake () {
		myShockwave = transform.FindChild("EnemySpawnerShockwave").GetComponent<FXFade>();
	}

	internal void SetMyNumber(int theNumber){
		if(theNumber > 19){
	      print("Numbers over 19 not supported");
		  return;
		}

		Vector2 tempV = new Vector2(0, 0); // .5 in x for the second texture

		// Values 10 to 19 use the right half of the texture. For example, 13 gives an offset of
		// (0.5, 0.7), while 0 and 10 keep y at 0.
		if(theNumber > 9){
		  tempV.x = .5f;
		}

		int temp = theNumber;
		if(theNumber > 9){
			temp -= 10;
		}

		if(temp != 0){
		  tempV.y = 1 - (0.1f*temp);
		}

		renderer.materials[0].SetTextureOffset("_MainTex", tempV);
		myShockwave.Activate();
	}	
}
