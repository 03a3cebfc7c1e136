/*
 * Holds test toggles, but destroys its own GameObject as soon as OnStart runs.
 */
using UnityEngine;

public class TestSetting : Singleton<TestSetting> 
{
	public bool	IgnoreTutorial;
	public bool UseQuestCheat;
	public bool NormalModeEasyClear;
	public bool OpenEquipItemComposeGradeUp;

	protected override void OnStart ()
	{
		Destroy(gameObject);
	}
}
