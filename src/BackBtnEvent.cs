/*
 * Closes the popup it is attached to when Escape is released, unless the key listener reports a
 * sequence playing. While enabled, it registers with the key listener and keeps an icon atlas
 * loaded.
 */
using UnityEngine;

public class BackBtnEvent : MonoBehaviour
{
	private void OnEnable()
	{
		UIAtlasManager.Instance.LoadUIAtlasMat(E_ATLAS_TYPE.AbilityIconAtlas, false);
		KeyListener.GetClass().AddPopupObj(base.gameObject);
	}

	private void OnDisable()
	{
		if (UIAtlasManager.Instance != null)
		{
			UIAtlasManager.Instance.UnLoadUIAtlasMat(E_ATLAS_TYPE.AbilityIconAtlas);
		}
		KeyListener.GetClass().RemovePopup(base.gameObject);
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.Escape) && !KeyListener.GetClass().isPlaySequence)
		{
			KeyListener.GetClass().RemovePopup(base.gameObject);
			base.gameObject.SetActive(false);
		}
	}
}
