using UnityEngine;

/// <summary>
/// Far layer: six pieces 22.5 apart that do not follow the camera; a piece more than 34 units
/// behind the player jumps ahead of the row.
/// </summary>
public class SlideManager3 : MonoBehaviour {
	int LineNum;
	Transform[] BGObject = new Transform[6];
	float startX =-8f;
	float LinePosition = -67.5f;
	int BGBuildingNum = 1;

	private void Init() {
		startX = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position.x;

		for (int i = 0; i < BGObject.Length; i++) {
			BGObject[i] = transform.GetChild(i);
			LinePosition += 22.5f;
			BGObject[i].position = BGObject[i].position.sX(LinePosition);
			BGBuildingNum++;

		}
	}

	private void Start() {
		Init ();
	}
	private void Update() {
		foreach (Transform g in BGObject) {
			if (g.position.x < MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.Player.transform.position.x -34f) {
				int index = System.Convert.ToInt32 (g.name);
				LinePosition += 22.5f;
				BGObject [index].position = BGObject [index].position.sX(LinePosition);
				BGBuildingNum++;
				// Sets the same position as the line above, since g is the same child as
				// BGObject[index] when names match indices.
				g.position = g.position.sX (LinePosition);
			}
		}
		
	}
}
