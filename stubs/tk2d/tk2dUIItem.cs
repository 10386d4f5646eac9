// Stand-in for 2D Toolkit's tk2dUIItem (tk2d plug-in, not available here): a button whose press and release come from the host.
using System;

public class tk2dUIItem : PropertyAccessor {
	public event Action OnDown;
	public event Action OnRelease;
	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action<tk2dUIItem> OnUpUIItem;
	public event Action<tk2dUIItem> OnClickUIItem;
	public event Action<tk2dUIItem> OnReleaseUIItem;

	private bool pressed;

	private bool Live {
		get { return this != null && enabled && gameObject.activeInHierarchy; }
	}

	// The host's part: a press, a release, and a click (press then release) on this item.
	public void HostDown() {
		if (!Live) {
			return;
		}
		pressed = true;
		if (OnDown != null) OnDown();
		if (OnDownUIItem != null) OnDownUIItem(this);
	}

	public void HostUp() {
		bool wasPressed = pressed;
		pressed = false;
		if (!Live) {
			return;
		}
		if (OnRelease != null) OnRelease();
		if (OnReleaseUIItem != null) OnReleaseUIItem(this);
		if (OnUpUIItem != null) OnUpUIItem(this);
		if (wasPressed && OnClickUIItem != null) OnClickUIItem(this);
	}

	public void HostClick() {
		HostDown();
		HostUp();
	}
}
