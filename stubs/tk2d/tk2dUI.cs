// Stand-in for 2D Toolkit's UI (tk2dUIItem, tk2dUIProgressBar, tk2dUIScrollbar): a button fires its
// events and sends its messages when the host presses and releases it (a tap is a click); a
// scrollbar fires on every value set. Messages go as tk2d sends them: to sendMessageTarget, with the
// item as argument, requiring a receiver.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnDownMethodName = "";
	public string SendMessageOnUpMethodName = "";
	public string SendMessageOnClickMethodName = "";

	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	bool pressed;

	// Finger down on the item.
	public void Press()
	{
		if (!gameObject.activeInHierarchy) return;
		pressed = true;
		if (OnDown != null) OnDown();
		Send(SendMessageOnDownMethodName);
	}

	// Finger up; after a Press on this item it is a click.
	public void Release()
	{
		bool wasPressed = pressed;
		pressed = false;
		if (!gameObject.activeInHierarchy) return;
		if (OnUp != null) OnUp();
		Send(SendMessageOnUpMethodName);
		if (!wasPressed) return;
		if (OnClick != null) OnClick();
		if (OnClickUIItem != null) OnClickUIItem(this);
		Send(SendMessageOnClickMethodName);
	}

	void Send(string method)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(method))
			sendMessageTarget.SendMessage(method, this, SendMessageOptions.RequireReceiver);
	}
}

public class tk2dUIProgressBar : MonoBehaviour
{
	float percent;

	// 0..1
	public float Value { get { return percent; } set { percent = Math.Max(0f, Math.Min(1f, value)); } }

	internal override string Describe() { return "progress=" + tk2dBaseSprite.Num(percent); }
}

public class tk2dUIScrollbar : MonoBehaviour
{
	public GameObject sendMessageTarget;
	public string SendMessageOnScrollMethodName = "";

	float percent;

	// 0..1; every set sends the scroll message.
	public float Value
	{
		get { return percent; }
		set
		{
			percent = Math.Max(0f, Math.Min(1f, value));
			if (sendMessageTarget != null && !string.IsNullOrEmpty(SendMessageOnScrollMethodName))
				sendMessageTarget.SendMessage(SendMessageOnScrollMethodName, this, SendMessageOptions.RequireReceiver);
		}
	}

	internal override string Describe() { return "scroll=" + tk2dBaseSprite.Num(percent); }
}
