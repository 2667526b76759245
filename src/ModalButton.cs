/*
 * On a left mouse press whose screen ray hits this object's collider bounds, the material drops to
 * half alpha; on a release over the bounds, full alpha returns and Clicked is called.
 */
using UnityEngine;

public class ModalButton : MonoBehaviour {
	public Camera camera;
	public Bounds bounds;
	
	private void  Start (){
		bounds = GetComponent<Collider>().bounds;
	}
	
	// Update is called once per frame
	private void  Update (){
		if(Input.GetMouseButtonDown(0)){    // if left button pressed...
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			// The bounds are read again each frame, so they follow the object if it moves after
			// Start.
			if(GetComponent<Collider>().bounds.IntersectRay(ray)){
				Material mat = GetComponent<Renderer>().material;
				GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 0.5f);
			}
		}
		if(Input.GetMouseButtonUp(0)){    // if left button released...
			Ray ray = camera.ScreenPointToRay(Input.mousePosition);
			if(GetComponent<Collider>().bounds.IntersectRay(ray)){
				Material mat = GetComponent<Renderer>().material;
				GetComponent<Renderer>().material.color = new Color(mat.color.r, mat.color.g, mat.color.b, 1f);
				Clicked();
			}    
		}
	}
	
	public void Clicked(){ }
}
