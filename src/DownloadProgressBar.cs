using UnityEngine;

/// <summary>
/// The title's patch progress: a line of text and a bar from 0 to 1.
/// </summary>
public class DownloadProgressBar : MonoBehaviour
{
	public UILabel m_lblInfo = null;
	public UISlider m_sliderProgress = null;

	public void SetLabelInfo(string strInfo)
	{
		m_lblInfo.text = strInfo;
	}

	public void SetProgressValue(float fValue)
	{
		m_sliderProgress.value = fValue;
	}
}
