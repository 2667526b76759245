/*
 * Closes the tutorial screen when a left click is released over this object's collider.
 */
using UnityEngine; using System.Collections; using System.Collections.Generic;
public class TutorialScreenButton : MonoBehaviour
{
	public Camera camera;
	public Bounds bounds;
	public TutorialDirector director;

	private void Start()
	{
		bounds = GetComponent<Collider>().bounds;
	}

	private void Update()
	{
		// The bounds are re-read each frame, and the click ray is cast through the mouse position
		// from the assigned camera.
		if(Input.GetMouseButtonUp(0) && GetComponent<Collider>().bounds.IntersectRay(camera.ScreenPointToRay(Input.mousePosition)))
			Clicked();
	}

	public void Clicked()
	{
		director.HideScreen(name);
	}
}
