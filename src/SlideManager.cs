/*
 * Scrolls a repeating background layer. The layer follows the camera at a reduced rate, and
 * children that fall far behind the player are moved to the front of the line. The 20 children
 * form repeating groups of three, where every third one is a building with a numbered sprite.
 * LinePosition always holds the x of the last placed child, so a recycled child lands after it.
 */
using UnityEngine;

public class SlideManager : MonoBehaviour {
	int LineNum;
	/// <summary>
	/// Filled from the first 20 children in order; each child's name must be its index as digits,
	/// because Update parses the name back into an index.
	/// </summary>
	Transform[] BGObject = new Transform[20];
	float startX =-8f;
	float LinePosition = -50f;
	int BGBuildingNum = 1;

	private void Init() {
		startX = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position.x;

		for (int i = 0; i < BGObject.Length; i++) {
			// One group of three advances LinePosition by 52: 20, then 12, then 20. From -50 the
			// first three children get -30, -18 and 2, and the third takes sprite back01.
			if (i % 3 == 2) {
				BGObject[i] = transform.GetChild(i);
				LinePosition += 20f;
				BGObject[i].localPosition = BGObject[i].localPosition.sX(LinePosition);
				tk2dSprite tk = BGObject [i].GetComponent<tk2dSprite> ();
				// The format gives two-digit names such as back01; the first pass uses back01 to
				// back06 and leaves the counter at 7.
				tk.spriteId = tk.GetSpriteIdByName (string.Format ("back{0:00}", BGBuildingNum));
				BGBuildingNum++;

			} else if(i % 3==0) {
				BGObject [i] = transform.GetChild (i);
				LinePosition += 20f;
				BGObject [i].localPosition = BGObject [i].localPosition.sX (LinePosition);
				BGObject [i].localScale = Vector3.one * Random.Range (0.7f, 1.2f); 
			} else {
				BGObject [i] = transform.GetChild (i);
				LinePosition += 12f;
				BGObject [i].localPosition = BGObject [i].localPosition.sX (LinePosition);
				BGObject [i].localScale = Vector3.one * Random.Range (0.7f, 1.2f); 
			}
		}
	}

	private void Start() {
		Init ();
	}
	private void Update() {
		
		// The layer moves at 1/1.2 of the camera's x, so a camera at 12 puts it at 10, which gives
		// the parallax effect.
		transform.position = transform.position.sX( Camera.main.transform.position.x / 1.2f);
		foreach (Transform g in BGObject) {
			if (g.position.x < MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.Player.transform.position.x - 50f) {
				// The index comes from the child's name; a name that is not numeric makes
				// Convert.ToInt32 throw.
				int index = System.Convert.ToInt32 (g.name);
				if (index % 3 == 2) {
					LinePosition += 20f;
					BGObject [index].localPosition = BGObject [index].localPosition.sX (LinePosition);
					tk2dSprite tk = BGObject [index].GetComponent<tk2dSprite> ();
					// After back12 the counter wraps to 0, so the next building uses back00 and
					// the cycle restarts.
					if (BGBuildingNum > 12) {
						BGBuildingNum = 0;
					}
			
					tk.spriteId = tk.GetSpriteIdByName (string.Format ("back{0:00}", BGBuildingNum));
					BGBuildingNum++;

				} else if(index % 3==0 ) {

					LinePosition += 20f;
					BGObject [index].localPosition = BGObject [index].localPosition.sX (LinePosition);
					g.localScale = Vector3.one * Random.Range (0.7f, 1.2f);

				} else {
					LinePosition += 12f;
					BGObject [index].localPosition = BGObject [index].localPosition.sX (LinePosition);
					g.localScale = Vector3.one * Random.Range (0.7f, 1.2f);
				}
			}
		}
	}
}
