/*
 * Shows a popup with the training time for the selected character's level and lets the player
 * start training, go to point distribution, or leave. Init must run before Show, since it finds
 * the child widgets and wires each button's callback. Starting training sends a network request,
 * and the reply is handled in RecvTrainingStart. On OK, the reply updates the character, raises
 * RecvTrainingStartAction and hides the popup; any other result opens an error popup whose
 * callback quits the application.
 */
using UnityEngine;
using the_nine_messages_game;
using the_nine_messages_result;
using System;
using System.Text;

public class TrainingStartPopup : MonoBehaviour
{
    /// <summary>
    /// Both events start as empty lambdas, so they can be raised even when nobody has subscribed.
    /// </summary>
    public event System.Action    ShowDistributePointPopupAction = () => { };
    public event System.Action    RecvTrainingStartAction = () => { };

    private UILabel _lblTrainingTime;
    private CButton _btnDistribute;
    private CButton _btnStartTraining;

    public void            Init()
    {
        // Show writes to these fields, so it needs Init to have run first. The x and cancel
        // buttons share one close handler.
        _lblTrainingTime = transform.FindChild("lbl_training_time").GetComponent<UILabel>();
        CButton btn;
        btn = transform.FindChild("btn_x").GetComponent<CButton>();
        btn.m_btnFun = CloseButtonPressed;
        btn = transform.FindChild("btn_cancel").GetComponent<CButton>();
        btn.m_btnFun = CloseButtonPressed;

        _btnDistribute = transform.FindChild("btn_distribute_point").GetComponent<CButton>();
        _btnDistribute.m_btnFun = DistributeButtonPressed;

        _btnStartTraining = transform.FindChild("btn_start_training").GetComponent<CButton>();
        _btnStartTraining.m_btnFun = StartTrainingButtonPressed;
    }
    public void            Show()
    {
        gameObject.SetActive(true);

        PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        DTTrainingTimeInfo trainingTimeInfo = GameDataManager.GetClass().GetDTTrainingTimeInfoByLevel(pbufCharacter.level);
        // nTrainingTime is read as seconds. For example, 3725 gives 1 hour, 2 minutes and 5
        // seconds, so the day part is skipped and three parts are appended. A value of zero leaves
        // the label empty.
        TimeSpan span = new TimeSpan(0, 0, trainingTimeInfo.nTrainingTime);
        StringBuilder sb = new StringBuilder();
        if(span.Days > 0)
        {
            // Each part uses a format string looked up by id, with the number filling its {0}.
            sb.AppendFormat(GameDataManager.GetClass().GetStaticText(30000814), span.Days);
        }
        if(span.Hours > 0)
        {
            sb.AppendFormat(GameDataManager.GetClass().GetStaticText(30000815), span.Hours);
        }
        if(span.Minutes > 0)
        {
            sb.AppendFormat(GameDataManager.GetClass().GetStaticText(30000816), span.Minutes);
        }
        if(span.Seconds > 0)
        {
            sb.AppendFormat(GameDataManager.GetClass().GetStaticText(30000817), span.Seconds);
        }
        _lblTrainingTime.text = sb.ToString();

        bool possible = MainGameManager.GetClass().GetSelectedCharacter().TrainingIsPossible();
        _btnStartTraining.SetActiveButton(possible);
    }
    public void            Hide()
    {
        gameObject.SetActive(false);
    }

    void CloseButtonPressed()
    {
        // Closing does not hide this popup. It requests entry to the character's town and resets
        // the lobby sub type to BASE.
        Singleton<IFunNetworkManager>.Instance.SendEnterTown(MainGameManager.GetClass().GetSelectedCharacter().town_tid);
        MainGameManager.GetClass().m_lobbyStartSubType = E_LOBBY_UI_SUB_TYPE.BASE;
    }
    void DistributeButtonPressed()
    {
        ShowDistributePointPopupAction();
        Hide();
    }
    void StartTrainingButtonPressed()
    {
        Singleton<IFunNetworkManager>.Instance.ReqeustTrainingStart(RecvTrainingStart);
    }
    void RecvTrainingStart(RequestIFun reqIFun)
    {
        // A reply that carries no received object is ignored, and the popup stays open.
        if (reqIFun.m_objRecv == null)
            return;

        ResTrainingStart recvMsg = reqIFun.m_objRecv as ResTrainingStart;

        Fun.FunDebug.Log("Received an echo message: {0}", recvMsg.result);

        if (recvMsg.result == E_PROTO_RESULT.OK)
        {
            PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
            // The server's start time is stored before the event is raised, so subscribers see the
            // updated character.
            pbufCharacter.SetTrainingTime(recvMsg.training_start_time);
            RecvTrainingStartAction();
            Hide();
        }
        else
        {
            OKPopup popup = SystemCommonPopupManager.Instance.GetPopup<OKPopup>(null);
            if (popup != null)
            {
                // The callback ignores its bool, so dismissing the error popup always quits the
                // application.
                popup.Show((bool b) =>
                    {
                        Application.Quit();
                    }
                , GameDataManager.GetClass().GetStaticText(30000921), recvMsg.result.ToString(), string.Empty);
            }
        }
    }
}
