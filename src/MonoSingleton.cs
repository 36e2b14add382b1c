/*
 * Singleton base for MonoBehaviours. inst finds an existing T or creates a GameObject holding one.
 * inst_noneCreate only searches and may return null. Awake keeps the first instance.
 */
using UnityEngine;

public abstract class MonoSingleton<T> : MonoBehaviour where T : MonoSingleton<T> {
	protected static T _instance;
	
	public static T inst {
		get {
			// Unity's == treats a destroyed object as null, so it is looked up again.
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
				if(_instance == null) {
					_instance = new GameObject (typeof(T).Name).AddComponent<T>();
				}
			}
			return _instance;
		}
	}

	public static T inst_noneCreate {
		get {
			if(_instance == null) {
				_instance = FindObjectOfType(typeof(T)) as T;
			}
			return _instance;
		}
	}

	void Awake() {
		if(_instance == null) {
			_instance = this as T;
		}
		else if(_instance != this) {
			// This destroys the duplicate's whole GameObject, not just the component.
			DestroyImmediate(this.gameObject);
		}
	}
}
