/*
 * Drives the tutorial sequence: it holds the current TutorialState, calls its Execute every frame,
 * and disposes it before initialising the next one. It also owns the overlay quad. ShowScreen
 * pauses the game and fades the board in, while HideScreen unpauses and fades it out. When the
 * fade-out finishes, the director raises TUTORIAL_SCREEN_CLOSED or TUTORIAL_SCREEN_CLOSED_2, which
 * the states answer by moving on.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
public class TutorialDirector : MonoBehaviour
{
	private Texture2D texture;

	public Transform quad;

	private Material quadMaterial;

	private bool showing;
	private bool hiding;
	private TutorialState currentTutorial;
	private float stateTime;

	public bool twoTexts;

	private Color matColor = new Color(1,1,1,0);
	private Color textColor = new Color(0.9f, 0.98f, 0.9f, 0);

	public bool isWrong;
	private string shownTexture;
	private string loadedTexture;

	private float timeToText = -1;
	private string screenText = string.Empty;

	private float wrongTime;

	private string hideSender = string.Empty;

	// Use this for initialization
	void Start ()
	{
		GameManager.ScaleTime(0.5f);
		GameManager.Difficulty = GameManager.EASY;
		MatchLogic.Reset();
		Vector3 quadScale = quad.localScale;
		quadScale.x *= ScreenInfo.WidthFactor;
		quad.localScale = quadScale;
		// quadMaterial must exist before the first state starts, because Init calls LoadTexture,
		// which writes to it.
		quadMaterial = quad.GetComponent<Renderer>().material;

		SetTutorialState(new Tutorial1());
	}

	private void Update()
	{
		if(currentTutorial != null)
		{
			currentTutorial.Execute();
			stateTime += Time.deltaTime;
		}
	
		if(showing)
		{
			// While the wrong flag is set, the fade-in waits. wrongTime starts at 3 and falls by 2
			// per second, so the wait lasts 1.5 s before HideWrong runs.
			if(isWrong && wrongTime > 0f)
			{
				wrongTime -= Time.deltaTime * 2f;
				FlashWrong();
				if(wrongTime <= 0f)
				{
					HideWrong();
				}
			}
			else
			{
				// Alpha rises by 2 per second, so a full fade-in takes 0.5 s. The text follows 0.5
				// s after that.
				matColor.a = Mathf.Clamp01(matColor.a + Time.deltaTime * 2f);
				showing = matColor.a < 1;
				if(!showing) 
				{
					timeToText = 0.5f;
				}
			}
		}
		else if(hiding)
		{
			matColor.a = Mathf.Clamp01(matColor.a - Time.deltaTime * 2f);
			hiding = matColor.a > 0;
			if(!hiding)
			{
				// The closing button passes its GameObject name. A name ending in "2" raises the
				// second close event.
				if(hideSender != null && hideSender.EndsWith("2"))
				{
					Events.OnEvent(EventName.TUTORIAL_SCREEN_CLOSED_2, currentTutorial);
				}
				else
					Events.OnEvent(EventName.TUTORIAL_SCREEN_CLOSED, currentTutorial);
			}
		}


		quadMaterial.SetColor("_Color", matColor);
		if(timeToText > 0f)
		{
			timeToText -= Time.deltaTime;
			if(timeToText <= 0f)
			{
				ShowText();
			}
		}
	}

	/// <summary>
	/// The current step goes with the scene, so its listeners cannot act in the next one.
	/// </summary>
	private void OnDestroy()
	{
		SetTutorialState(null);
	}

	public void SetTutorialState(TutorialState state)
	{
		if(currentTutorial != null)
		{
			currentTutorial.Dispose();
		}
		if(state != null)
			state.Init(this);
		// currentTutorial is assigned only after Init, so during Init GetCurrentTutorial still
		// returns the previous step.
		currentTutorial = state;

		stateTime = 0f;
		textColor.a = 0f;
	}

	public float StateTime { get { return stateTime; }}

	public TutorialState GetCurrentTutorial()
	{
		return currentTutorial;
	}

	public void ShowScreen(string text1, string text2 = null)
	{
		showing = true;
		hiding = false;
		screenText = text1;
		HideText();
		GameManager.Pause();
		try
		{
			// Showing the same board that was shown last time sets the wrong flag. Either way,
			// shownTexture records the board for the next call.
			if(shownTexture == loadedTexture)
				ShowWrong();
			else
				HideWrong();
		}
		catch(System.Exception){}
		finally
		{
			shownTexture = loadedTexture;
		}
	}

	public void HideScreen(string sender)
	{
		hiding = true;
		showing = false;
		hideSender = sender;
		HideText();
		GameManager.Unpause();
	}

	public void ShowWrong()
	{
		isWrong = true;
		wrongTime = 3f;
	}

	public void HideWrong()
	{
		isWrong = false;
		wrongTime = -1f;
	}

	public void FlashWrong()
	{
		float f = (wrongTime - Mathf.Floor(wrongTime) - 0.5f) * 2f;
	}

	public void ShowText()
	{
		textColor.a = 1f;
	}

	public void HideText()
	{
		textColor.a = 0f;
	}

	public void LoadTexture(string name)
	{
		// On desktop editors and players, the board is loaded through
		// ResTextureLoader.LoadTexture; other platforms use LoadTextureFromResources.
		if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXDashboardPlayer || 
			Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
		{
			texture = ResTextureLoader.LoadTexture("Tutorials/" + name);
		}
		else
		{
			texture = ResTextureLoader.LoadTextureFromResources("Tutorials/" + name);
		}
		loadedTexture = name;
		CalcSize(texture.width, texture.height);
		quadMaterial.SetTexture("_MainTex", texture);
		quadMaterial.SetColor("_Color", new Color(1,1,1,0));
	}

	public void CalcSize(int texwidth, int texheight)
	{
		// The quad height is the texture's share of ScreenInfo.BaseHeight times ScreenInfo.Height.
		// The width uses the BaseWidth ratio scaled by WidthFactorNoStretch.
		float resolutionX = texwidth / ScreenInfo.BaseWidth;
		float resolutionY = texheight / ScreenInfo.BaseHeight;

		Vector3 scale = quad.localScale;
		scale.y = resolutionY * ScreenInfo.Height;
		scale.x = resolutionX * ScreenInfo.BaseWidth * ScreenInfo.WidthFactorNoStretch;
		quad.localScale = scale;
	}
}
