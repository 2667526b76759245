/*
 * Returns an orthographic camera's view as x-by-z Bounds at its position: size 5 at 16:9 gives
 * about 17.8 by 10.
 */
using UnityEngine;

public static class CameraUtils {
	public static Bounds OrthographicBounds(this Camera camera) {
	
		float aspect = (float) Screen.width/ (float) Screen.height;
		float height = camera.orthographicSize * 2.0f;
		Bounds bounds = new Bounds(
			camera.transform.position,
			new Vector3(height * aspect,0f,height));
		return bounds;
	} 
}
