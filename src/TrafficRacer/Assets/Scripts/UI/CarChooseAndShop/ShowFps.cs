using System;
using UnityEngine;

public class ShowFps : MonoBehaviour
{
	public ShowFps()
	{
	}

	private void Start()
	{
		if (this.showFps && DataConfigure.DebugVersion)
		{
		}
		else
		{
			base.gameObject.SetActive(false);
			return;
		}
		if (base.guiText == null && this.fpsText == null)
		{
			base.enabled = false;
			return;
		}
		this.size = (float)Screen.width * this.InitSize / 800f;
		if (base.guiText != null)
		{
			base.guiText.fontSize = (int)this.size;
		}
		else if (this.fpsText != null)
		{
			this.fpsText.text = string.Empty;
		}
		this.timeleft = this.updateInterval;
		UnityEngine.Object.DontDestroyOnLoad(base.transform.gameObject);
	}

	private void Update()
	{
		this.timeleft -= Time.deltaTime;
		this.accum += Time.timeScale / Time.deltaTime;
		this.frames++;
		this.size = (float)Screen.width * this.InitSize / 800f;
		if ((double)this.timeleft <= 0.0)
		{
			this.fpsStr = "FPS" + (this.accum / (float)this.frames).ToString("f2");
			this.timeleft = this.updateInterval;
			this.accum = 0f;
			this.frames = 0;
		}
		if (base.guiText != null)
		{
			base.guiText.fontSize = (int)this.size;
			base.guiText.text = this.fpsStr;
		}
		else if (this.fpsText != null)
		{
			this.fpsText.text = this.fpsStr;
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
