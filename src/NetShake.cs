using UnityEngine;

public class NetShake : MonoBehaviour {
	public Material material;
	protected float deformPoint = .5f;
	protected float deformSide;
	
	static protected NetShake instance;
	
	
	/// <summary>
	/// Only the first instance survives, and only this component is destroyed, not its GameObject.
	/// </summary>
	void Awake (){
		if(instance != null) {
			//we deal only with one Shake System at the moment - no need for more
			Destroy(this);
			return;
		}
		instance=this;
	}
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Pushed to the shader every frame so the tween-driven property values reach the material.
		material.SetFloat("_Deform", DeformSide);
		material.SetFloat("_DeformCenter", DeformPoint);
	}
	
	
	void _Shake(float point, float side){
		// For example, Shake(1.4, -3) deforms at 0.9 with side -1.
		deformPoint = Mathf.Clamp(point, 0.1f, 0.9f);
		deformSide = Mathf.Clamp(side, -1f, 1f);
		// Kills the previous return tweens first, otherwise two tweens would drive the same
		// property.
		Go.killAllTweensWithTarget(this); //first kill all tweens so no conflict will emerge
		// Both tweens address the public properties by name, so renaming DeformPoint or DeformSide
		// stops the animation.
		Go.to(this, 1, new GoTweenConfig().floatProp("DeformPoint", .5f).setEaseType(GoEaseType.QuartIn)); //animate back to center
		Go.to(this, 1, new GoTweenConfig().floatProp("DeformSide", 0).setEaseType(GoEaseType.ElasticOut)); //animate back to center
	}
	
	/// <summary>
	/// Requires a live instance; before Awake has run, instance is null and this call throws.
	/// </summary>
	static public void Shake(float point, float side){
		instance._Shake(point, side);
	}
	
	public float DeformPoint { get { return deformPoint; } set { deformPoint = value; } }
	public float DeformSide { get { return deformSide; } set { deformSide = value; } }
	
	
}
