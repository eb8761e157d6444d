/*
 * Creates what the game's scene held: cameras, the UI root with its anchor, panels and fade, the
 * managers (from prefabs, so their Awake sets Instance first) and then WindowsController.
 */
using UnityEngine;

public static class GameStart
{
	public static void Create()
	{
		GameObject main = new GameObject("Main Camera");
		// The MainCamera tag lets Camera.main return this camera.
		main.tag = "MainCamera";
		main.transform.position = new Vector3(0f, 8f, -8f);
		main.transform.rotation = Quaternion.Euler(30f, 0f, 0f);
		main.AddComponent<Camera>();

		Object.Instantiate(Resources.Load("Scene/Managers", typeof(GameObject)));
		Object.Instantiate(Resources.Load("Scene/Pool", typeof(GameObject)));

		int ngui = LayerMask.NameToLayer("NGUI");
		GameObject root = Child(null, "UI Root", ngui);
		GameObject camera = Child(root, "Camera", ngui);
		Camera guiCamera = camera.AddComponent<Camera>();
		guiCamera.orthographic = true;
		// The mask holds only the NGUI layer, the one Child gives every UI object: were that layer
		// 8, the mask would be 1 << 8 = 256.
		guiCamera.cullingMask = 1 << ngui;
		GameObject anchor = Child(camera, "Anchor", ngui);
		GameObject panel = Child(anchor, "Panel", ngui);
		GameObject topPanel = Child(anchor, "TopPanel", ngui);
		// TopPanel at z -100 and Fade at -200 sit nearer the GUI camera, which looks down +z, than
		// Panel at 0, with Fade nearest.
		topPanel.transform.localPosition = new Vector3(0f, 0f, -100f);
		GameObject fade = Child(anchor, "Fade", ngui);
		fade.transform.localPosition = new Vector3(0f, 0f, -200f);
		fade.AddComponent<UISprite>().spriteName = "Fade";

		// AddComponent runs the controller's Awake and OnEnable at once, before the six fields
		// below are set, so only its Start or later code can rely on them.
		WindowsController windows = new GameObject("WindowsController").AddComponent<WindowsController>();
		windows.UIRoot = root;
		windows.GUICamera = guiCamera;
		windows.UIAnchor = anchor;
		windows.GUIPanel = panel;
		windows.TopGUIPanel = topPanel;
		windows.Fade = fade;
	}

	/// <summary>
	/// The layer is set on each object because a new child does not take its parent's layer; a null
	/// parent leaves the object at the scene root.
	/// </summary>
	static GameObject Child(GameObject parent, string name, int layer)
	{
		GameObject go = new GameObject(name);
		go.layer = layer;
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}
}
