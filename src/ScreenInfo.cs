/*
 * Provides screen metrics for a layout designed at 480 by 800 units. Awake keeps the first
 * ScreenInfo across scene loads and destroys later copies. It measures the visible width of an
 * orthographic camera from that camera, and derives a font scale from it. The static properties
 * either read that instance or return the design constants and raw screen pixels.
 */
using UnityEngine;

public class ScreenInfo : MonoBehaviour {
	protected float fontFactor;
    public static float WIDTH = 480;
    public static float HEIGHT = 800;

    public Camera camera;

	protected float cameraWidth;
	protected float cameraHeight;
	
	private static ScreenInfo _instance;
	
	void Awake()
	{
		if (_instance != null && _instance != this)
		{
			Destroy(gameObject);
			return;
		}

		_instance = this;
	
		if (camera == null) {
			camera = Camera.main;
		}
		
		DontDestroyOnLoad(gameObject);
		
		// Visible height is twice orthographicSize and width is that times aspect, so the next
		// line's height equals orthographicSize * 2. For example, size 400 and aspect 0.6 give 480
		// by 800, which makes fontFactor 1.
		cameraWidth = camera.aspect * (camera.orthographicSize * 2);
		cameraHeight = cameraWidth * (1/camera.aspect);
        fontFactor = ((cameraWidth / WIDTH + cameraHeight / HEIGHT) / 2);
                    
	}

	void Start () {
	}
	
	public static float BaseWidth
	{
		get{ return WIDTH; }
	}
	
	public static float BaseHeight
	{
		get { return HEIGHT; }
	}

	public static float FontFactor
	{
		get { return _instance.fontFactor; }
	}

    public static float Height
    {
        get
        {
            return HEIGHT;
        }
    }

    public static float Width
    {
        get
        {
            return _instance.cameraWidth;
        }
    }

    /// <summary>
    /// Returns 1 when no instance exists yet. Width and FontFactor read the instance with no such
    /// check.
    /// </summary>
    public static float WidthFactor
    {
        get
        {
            if (_instance == null)
                return 1;
            return _instance.cameraWidth / WIDTH;
        }
    }

    public static float WidthFactorNoStretch
    {
        get
        {   
            if (_instance == null)
                return 1;
            return Mathf.Min(1, _instance.cameraWidth / WIDTH);
        }
    }

    public static void FixUIToolkitCamera(Camera cam)
    {
        // The resulting view spans x from 0 to Width and y from 0 down to -800, with its top-left
        // corner at the world origin.
        cam.orthographicSize = Height / 2;
        cam.aspect = Width / Height;
        cam.transform.position = new Vector3(Width / 2, -Height / 2, cam.transform.position.z);
    }
	
	public static float GuiWidth
	{
		get{
			return Screen.width;
		}
	}
	
	public static float GuiHeight
	{
		get{ return Screen.height; }
	}
	
	public static float GuiFontFactor
	{
		get {
            // Scales against raw screen pixels rather than the camera. For example, a
            // 720-pixel-wide screen gives 1.5.
            return GuiWidth / WIDTH;
		}
	}

    public static float GuiFontFactor2
    {
        get
        {
            return Screen.width / 540f;		// 540 is a magic number
        }
    }
}
