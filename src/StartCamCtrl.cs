using UnityEngine;

/// <summary>
/// Stage start camera direction; the player's character carries one in normal stages (loaded from
/// "StartCamDirection/StartCamCtrlForStage"). No member of it is used.
/// </summary>
public class StartCamCtrl : MonoBehaviour
{
}
