/*
 * Sets the battle camera's field of view once, from m_charFovs indexed by the selected character's
 * class_type, and copies the value to any child camera. Update polls until the battle scene and
 * its camera exist. In open-field mode it also sets the far clip plane to 80.
 */
using UnityEngine;

public class CharFovControl : MonoBehaviour 
{
	public float[] m_charFovs;
	bool m_bInit;

	void Start () 
	{
	}
	
	void Update () 
	{
		if (m_bInit == false) 
		{
			if(BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_cam != null)
			{
				Camera tCam = BattleSceneManager.GetClass().m_cam.GetComponent<Camera>();
			
				if( tCam != null )
				{
					the_nine_messages_game.PbufCharacter tChar = MainGameManager.GetClass().GetSelectedCharacter();
			
					if( tChar != null )
					{
						tCam.fieldOfView = m_charFovs[ (int)tChar.class_type ];

						if( GetComponentInChildren<Camera>() != null )
						{
							GetComponentInChildren<Camera>().fieldOfView = m_charFovs[ (int)tChar.class_type ];
						}
					}

					if( BattleSceneManager.GetClass() != null && BattleSceneManager.GetClass().m_battleModeType == E_BATTLE_MODE_TYPE.OPEN_FIELD )
					{
						tCam.farClipPlane = 80.0f;
					}
				}

				// Set once the camera object exists, even if it has no Camera or no character is
				// selected, so the setup never runs again.
				m_bInit = true;
			}
		}
	}
}
