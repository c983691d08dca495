using UnityEngine;

/// <summary>
/// Sends elapsed time to the sprite shader. The count restarts each time the object is enabled.
/// </summary>
public class TimeShaderHelper : MonoBehaviour {

	[SerializeField]
	SpriteRenderer spriteRenderer;

	float time;

	void OnEnable()
	{
		time = 0;
	}

	// Update is called once per frame
	void Update () {
		time += Time.deltaTime;
		// Reading material makes an instance copy for this renderer.
		spriteRenderer.material.SetFloat("_DTime", time);
	}
}
