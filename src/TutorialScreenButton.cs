using UnityEngine; using System.Collections; using System.Collections.Generic;
/// <summary>
/// Keeps the bounds of its collider, read once at Start.
/// </summary>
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

	}

	public void Clicked()
	{
		
	}
}
