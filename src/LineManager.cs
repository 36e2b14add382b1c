using UnityEngine;

public class LineManager : MonoBehaviour {

	int LineNum = 0;
	float LinePosition = 0;
	float startX = -8;
	Transform[] LineObject = new Transform[20];

	void Init() {
		startX = MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position.x;
		for(int a = 0; a < LineObject.Length; a++) {
			// This needs at least twenty children.
			LineObject[a] = this.transform.GetChild(a);
			LinePosition = -20 + a * 4;
			LineObject[a].position = LineObject[a].position.sX(LinePosition);
		}
	}

	void Start() {
		Init();
	}

	void Update() {
		foreach(Transform line in LineObject) {
			if(line.position.x < MonoSingleton<MINIGAME_JUMP_MANAGER>.inst.Player.transform.position.x - 50) {
				LineNum++;
				// After Init, LinePosition is 56, the last line's x. So the first recycled line
				// goes to 60 and the next to 64.
				line.position = line.position.sX(LinePosition + LineNum * 4);
			}
		}
	}
}
