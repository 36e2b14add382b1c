/*
 * Scrolls a second background layer of six evenly spaced children at one third of the camera's x.
 * A child that ends up more than 62 units behind the player is moved 31 units past the last placed
 * child.
 */
using UnityEngine;

public class SlideManager2 : MonoBehaviour {
	int LineNum;
	Transform[] BGObject = new Transform[6];
	float startX =-8f;
	/// <summary>
	/// Starting at -93, the six children get 31 apart from -62 to 93.
	/// </summary>
	float LinePosition = -93f;
	int BGBuildingNum = 1;

	private void Init() {
		startX = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position.x;

		for (int i = 0; i < BGObject.Length; i++) {
			BGObject[i] = transform.GetChild(i);
			LinePosition += 31f;
			BGObject[i].position = BGObject[i].position.sX(LinePosition);
			BGBuildingNum++;

		}
	}

	private void Start() {
		Init ();
	}
	private void Update() {
			transform.position = transform.position.sX( Camera.main.transform.position.x / 3f);
			foreach (Transform g in BGObject) {
				if (g.position.x < MonoSingleton<MINIGAME_JUMP_MANAGER> .inst.Player.transform.position.x -62f) {
					// As in SlideManager, the child's name must be its index as digits.
					int index = System.Convert.ToInt32 (g.name);
					LinePosition += 31f;
					BGObject [index].localPosition = BGObject [index].localPosition.sX(LinePosition);
					BGBuildingNum++;
				}
			}

	}
}
