using UnityEngine;
using the_nine_messages_game;

/// <summary>
/// The training scene (from the training NPC): the player's character, and the training popup,
/// open from the start. Once the server has started the training the character trains; a
/// character already in training trains at once.
/// </summary>
public class LobbyTrainingController : MonoBehaviour
{
	public CharViewController m_charViewController;
	public TrainingStartPopup m_trainingStartPopup;

	void Start()
	{
		PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
		m_charViewController.SetSelectChar(character.class_type, false);

		m_trainingStartPopup.Init();
		m_trainingStartPopup.RecvTrainingStartAction += OnRecvTrainingStart;

		if (character.InTraining())
			OnRecvTrainingStart();
		else
			m_trainingStartPopup.Show();
	}

	void OnRecvTrainingStart()
	{
		m_charViewController.PlayMotionForTraining();
	}
}
