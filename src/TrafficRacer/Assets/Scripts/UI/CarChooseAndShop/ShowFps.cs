/*
 * Shows a frame-rate readout only in debug builds, on a GUIText if present, otherwise on a tk2d
 * text mesh, and keeps it across scene loads.
 */
using UnityEngine;

public class ShowFps : MonoBehaviour
{
	private void Start()
	{
		if (!(showFps && DataConfigure.DebugVersion))
		{
			gameObject.SetActive(false);
			return;
		}
		if (guiText == null && fpsText == null)
		{
			enabled = false;
			return;
		}
		// Scales the font with screen width against an 800 px base: a width of 1600 with InitSize
		// 40 gives 80.
		size = Screen.width * InitSize / 800f;
		if (guiText != null)
		{
			guiText.fontSize = (int)size;
		}
		else if (fpsText != null)
		{
			fpsText.text = string.Empty;
		}
		timeleft = updateInterval;
		DontDestroyOnLoad(gameObject);
	}

	private void Update()
	{
		timeleft -= Time.deltaTime;
		// Each frame adds its rate scaled by timeScale, e.g. 0.02 s at scale 1 adds 50; the text
		// shows the mean over the interval.
		accum += Time.timeScale / Time.deltaTime;
		frames++;
		size = Screen.width * InitSize / 800f;
		if (timeleft <= 0f)
		{
			fpsStr = "FPS" + (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0f;
			frames = 0;
		}
		if (guiText != null)
		{
			guiText.fontSize = (int)size;
			guiText.text = fpsStr;
		}
		else if (fpsText != null)
		{
			fpsText.text = fpsStr;
		}
	}

	private float accum;

	private int frames;

	private float timeleft;

	public int FramesCount;

	public tk2dTextMesh fpsText;

	public string fpsStr;

	public bool showFps = true;

	public float updateInterval = 0.5f;

	public float size = 40f;

	public float InitSize = 40f;
}
