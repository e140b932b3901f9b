/*
 * Scrolls the renderer's main texture offset each frame by (scrollAmountU, scrollAmountV) times
 * scrollSpeed per second, so the texture drifts continuously.
 */
using UnityEngine;
[System.Serializable]
public class ScrollUV : MonoBehaviour {
	public float scrollSpeed = 2.0f;
	public float scrollAmountU = 0.1f;
	public float scrollAmountV = 0.1f;
	Renderer monrend;
	public virtual void Start () {
		monrend = GetComponent<Renderer> ();
	}
	
	public virtual void Update () {
		monrend.material.mainTextureOffset = monrend.material.mainTextureOffset + new Vector2 (scrollAmountU, scrollAmountV) * Time.deltaTime * scrollSpeed;
	}
}
