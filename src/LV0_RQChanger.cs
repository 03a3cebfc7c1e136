/*
 * Sets the render queue of a renderer's first shared material for this component's lifetime and
 * restores it on destroy.
 */
using UnityEngine;

// Renderer 의 RenderQueue 를 변경하는 스크립트
[ExecuteInEditMode]
public class LV0_RQChanger : MonoBehaviour
{
	// 값을 변경할 RednderQueue
	public int _renderQueue;
	// 값을 변경할 Renderer Component
	public Renderer _render;

	private int _originalRenderQueue;

	// Use this for initialization
	void Start ()
	{
		// Changing sharedMaterials alters the material asset itself, so every renderer using it is
		// affected until OnDestroy writes the old value back.
		if(_render != null)
		{
			// 값을 먼저 보관한다
			_originalRenderQueue = _render.sharedMaterials[0].renderQueue;
			// 값을 변경해준다
			_render.sharedMaterials[0].renderQueue = _renderQueue;
		}
	}

	void OnDestroy()
	{
		if(_render != null && _render.sharedMaterials[0] != null)
		{
			// 값을 원상복귀 시켜준다
			_render.sharedMaterials[0].renderQueue = _originalRenderQueue;
		}
	}
}
