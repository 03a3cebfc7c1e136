/*
 * Maps groups of GM cheat command strings to requests on the IFunNetworkManager singleton. Each
 * CheatProcessorBase subclass fills its own command list, receives the user's input through Param,
 * and forwards it unchanged from Request together with a private reply callback. Every callback
 * returns silently when the reply has no m_objRecv and logs the result. It changes local state
 * held by MainGameManager (money, inventory, selected character, tickets, mail flag, free-stage
 * flag) only when the result is _0. Param must be set before Request is called. Some subclasses
 * override RunMacro to send batches built from game data, and the stage macro chains one enter and
 * clear pair after another.
 */
using System.Collections.Generic;
using the_nine_messages_game_cheat;
using Fun;
using the_nine_messages_game;

/// <summary>
/// Base for all processors: subclasses replace the command list in their constructor and override
/// whichever of Request, RunMacro and GetTipMsg they support.
/// </summary>
public abstract class CheatProcessorBase
{
    /// <summary>
    /// Each subclass constructor swaps this list for its own; the order matters where RunMacro
    /// formats requests from _cheatCommands[0] or [1].
    /// </summary>
    protected List<string>  _cheatCommands = new List<string>();
    /// <summary>
    /// Set only through Param and sent as it stands by each Request, so it must hold the full
    /// command text, or for the test-account processor its comma list.
    /// </summary>
    protected string        _param;

    /// <summary>
    /// Returns the live list, not a copy, so a caller that edits it also changes the text RunMacro
    /// builds.
    /// </summary>
    public List<string> CheatCommands
    {
        get { return _cheatCommands; }
    }

    public string Param
    {
        set { _param = value; }
    }

    /// <summary>
    /// The base gives an empty string; subclasses return help text with example input.
    /// </summary>
    public virtual string GetTipMsg()
    {
        return string.Empty;
    }

    /// <summary>
    /// Default does nothing, so processors without their own Request ignore the send.
    /// </summary>
    public virtual void Request()
    { }

    /// <summary>
    /// Default does nothing; only some subclasses build batch requests.
    /// </summary>
    public virtual void RunMacro()
    { }
}

public class CheatProcessorMoney : CheatProcessorBase
{
    /// <summary>
    /// All six money commands share one Request, so the chosen currency travels inside the _param
    /// text itself.
    /// </summary>
    public CheatProcessorMoney()
    {
        _cheatCommands = new List<string>()
        {
            "Gold add",
            "Crystal add",
            "Friendship add",
            "Friendship add",
            "Guildcoin add",
            "REBIRTHSTONE Add"
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Money(_param,
                                                                      RecvGmCommandMoney);
    }

    private void RecvGmCommandMoney(RequestIFun reqIFun)
    {
        // A reply without a payload is dropped with no log and no state change.
        if (null == reqIFun.m_objRecv) return;
        
        ResGMCommandMoneyResult recv = reqIFun.m_objRecv as ResGMCommandMoneyResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        // Only result _0 counts as success; any other value is just logged.
        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // Money를 갱신한다 
            MainGameManager.GetClass().UpdateMoney(recv.money);
            // The top bar is refreshed with no argument, after MainGameManager has already stored
            // recv.money.
            LobbySubTopBarController.GetClass().UpdateMoney();
        }
    }

    public override string GetTipMsg()
    {
        return "해당 재화의 추가량을 입력하시면 됩니다.\n( 예: 500)"; 
    }
}
    
public class CheatProcessorConsumeItem : CheatProcessorBase
    {
    public CheatProcessorConsumeItem()
    {
        _cheatCommands = new List<string>()
        {
            "Consumeitem Add"
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Consume_Item(_param,
                                                                      RecvGmConnamdConsumeItem);
    }

    private void RecvGmConnamdConsumeItem(RequestIFun reqIFun)
    {
        // Every processor's callback starts with this same check, so a missing payload leaves
        // local state untouched.
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandConsumeItemResult recv = reqIFun.m_objRecv as ResGMCommandConsumeItemResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // The inventory is fetched fresh from the current user data on each reply rather than
            // cached.
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            // change_consume from the server is merged into the local inventory, so the UI follows
            // the server's count instead of the typed amount.
            inven.AcquireConsumeItem(recv.change_consume);
        }
    }

    public override string GetTipMsg()
    {
        return "추가하고 싶은 소비아이템의 TID와 수량을 입력합니다.\n(예)합성의 정수 5개 획득\n10300001 5";
    }
}

public class CheatProcessorEquipItem : CheatProcessorBase
{
    public CheatProcessorEquipItem()
    {
        _cheatCommands = new List<string>()
        {
            "Equipitem Add"
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Equip_Item(_param,
                                                                      RecvGmConnamdEquipItem);
    }

    private void RecvGmConnamdEquipItem(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandEquipItemResult recv = reqIFun.m_objRecv as ResGMCommandEquipItemResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            // The returned equip change is applied with both flags set to true.
            inven.AcquireEquipItem(recv.change_equip,true,true);
        }
    }

    public override string GetTipMsg()
    {
        return "추가하고 장비 소비아이템의 TID를 입력\n(예)101101";
    }
}

public class CheatProcessorJewelItem : CheatProcessorBase
{
    public CheatProcessorJewelItem()
    {
        _cheatCommands = new List<string>()
        {
            "Jewelitem Add"
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Jewel_Item(_param,
                                                                            RecvGmConnamdJewelItem);
    }

    /// <summary>
    /// Sends one request per jewel data entry, without waiting between them, each formatted as
    /// command, TID and quantity 1, e.g. "Jewelitem Add 11001 1". Every reply goes through the same
    /// callback and is applied on its own.
    /// </summary>
    public override void RunMacro()
    {
        foreach (DTJewelInfo dtJewelInfo in GameDataManager.GetClass().m_listDTJewelInfo)
        {
            // Null slots in the jewel data list are skipped rather than sent.
            if (null == dtJewelInfo)
                continue;
            
            Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Jewel_Item(string.Format("{0} {1} 1", _cheatCommands[0], dtJewelInfo.nTid),
                                                                      RecvGmConnamdJewelItem);
        }
    }

    private void RecvGmConnamdJewelItem(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandJewelItemResult recv = reqIFun.m_objRecv as ResGMCommandJewelItemResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            inven.AcquireJewelItem(recv.change_jewel, true, true);
        }
    }
    
    public override string GetTipMsg()
        {
            return "추가하고 싶은 보주아이템의 TID와 수량을 입력합니다.\n(예)11001보주 5개 획득\n11001 5";
        }

    
}

public class CheatProcessorSkill : CheatProcessorBase
    {
    public CheatProcessorSkill()
    {
        _cheatCommands = new List<string>()
        {
            "Skill Add",
            "Skill cost",
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Skill(_param,
                                                                      RecvGmConnamdSkill);
    }

    /// <summary>
    /// Builds requests for the selected character: one "Skill Add &lt;tid&gt;" for each non-zero
    /// active skill TID, then one "Skill cost 300". All of them are sent without waiting for
    /// earlier replies.
    /// </summary>
    public override void RunMacro()
    {
        // 선택된 캐릭의 액티브 스킬 추가
        PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
        var dtCharacterInfo =  GameDataManager.GetClass().GetDTCharacterInfo(pbufCharacter.char_id);
        foreach (int skillTid in dtCharacterInfo._activeSkillTids)
        {
            // Zero entries in the active skill list are skipped, so no request goes out for them.
            if (0 == skillTid)
                continue;
            Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Skill(string.Format("{0} {1}", _cheatCommands[0],skillTid),
                                                                      RecvGmConnamdSkill);
            }
        // 스킬비용 변경(300)
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Skill(string.Format("{0} {1}", _cheatCommands[1],300),
                                                                      RecvGmConnamdSkill);
        }

    private void RecvGmConnamdSkill(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandSkillResult recv = reqIFun.m_objRecv as ResGMCommandSkillResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // Both learn_skill and skill_cost are applied from every successful reply, including
            // the reply to a "Skill cost" request.
            PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
            character.LearnSkill(recv.learn_skill);
            character.skill_cost = recv.skill_cost;
        }
    }

    public override string GetTipMsg()
        {
        return "추가하고 스킬의 TID 입력.\n";
        }
    }

public class CheatProcessorCharacterLevelup : CheatProcessorBase
        {
    public CheatProcessorCharacterLevelup()
    {
        _cheatCommands = new List<string>()
        {
            "Character Levelup"
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Character_Levelup(_param,
                                                                      RecvCharacterLevelup);
        }

    private void RecvCharacterLevelup(RequestIFun reqIFun)
        {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandCharacterLevelupResult recv = reqIFun.m_objRecv as ResGMCommandCharacterLevelupResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            PbufCharacter character = MainGameManager.GetClass().GetSelectedCharacter();
            // Level is updated before exp, both taken from the reply rather than from the input.
            character.UpdateLevel(recv.level);
            character.UpdateExp(recv.exp);
        }
    }

    public override string GetTipMsg()
    {
        return "캐릭터의 레벨을 변경.\n";
    }
    }

public class CheatProcessorCharacterFreeStage : CheatProcessorBase
{
    /// <summary>
    /// Pending stage TIDs for the clear macro; each StartClearAllStages replaces it, and each
    /// successful clear consumes one entry.
    /// </summary>
    private Queue<int> allStageTids = new Queue<int>();     // 모든 스테이지 TID
    
    public CheatProcessorCharacterFreeStage()
    {
        _cheatCommands = new List<string>()
        {
            "Character FreeStage"
        };
    }
    
    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Character_FreeStage(_param,
                                                                      RecvCharacterFreeStage);
    }

    private void RecvCharacterFreeStage(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandCharacterFreeStageResult recv = reqIFun.m_objRecv as ResGMCommandCharacterFreeStageResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            MainGameManager main = MainGameManager.GetClass();
            // Flips the flag on every success, so sending twice restores the earlier state; the
            // reply carries no flag value.
            main.ToggleFreeStage();
        }
    }

    public override string GetTipMsg()
    {
        return "스테이지 입장조건을 해제합니다.\nSend버튼을 누를시 조건은 토글됩니다.\n매크로시 전 스테이지를 클리어 한다.";
    }

    public override void RunMacro()
    {
        FunDebug.Log("================================Start All Stage Clear Macro!!!");

        StartClearAllStages();
    }

    private void StartClearAllStages()
    {
        // Replacing the queue drops any TIDs left over from an earlier run that stopped on a
        // failure.
        allStageTids = GameDataManager.GetClass().GetAllStageTids();

        RequestAllStageClearStart();
    }

    /// <summary>
    /// Takes the next TID, looks up its chapter for the chapter level and number the enter request
    /// needs, and sends it. An empty queue ends the macro with the finish log.
    /// </summary>
    private void RequestAllStageClearStart()
    {
        if (allStageTids.Count > 0)
        {
            int stageTid = allStageTids.Dequeue();
            DTChapterInfo dtChapterInfo = GameDataManager.GetClass().GetDTChapterInfoForStageTid(stageTid);
            Singleton<IFunNetworkManager>.Instance.RequestEnterStage(dtChapterInfo.m_chapterLevel, dtChapterInfo.nChapterNum, stageTid, RecvEnterStageForMacro);
        }
        else
        {
            FunDebug.Log("================================Finish All Stage Clear Macro!!!");
        }
    }

    /// <summary>
    /// An enter failure stops the chain here, and the remaining TIDs stay queued until the next
    /// macro run.
    /// </summary>
    private void RecvEnterStageForMacro(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;
        
        the_nine_messages_game.ResEnterStage recv = reqIFun.m_objRecv as the_nine_messages_game.ResEnterStage;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // Reports a clear with fixed arguments for the stage just entered; its reply drives
            // the next step.
            Singleton<IFunNetworkManager>.Instance.RequestClearStage(true, 3, RecvClearStageForMacro);
        }
        else
        {
            FunDebug.Log("================================Failed  All Stage Clear Macro!!!");
        }
    }

    private void RecvClearStageForMacro(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;
        
        the_nine_messages_game.ResClearStage recv = reqIFun.m_objRecv as the_nine_messages_game.ResClearStage;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // Success loops back to dequeue the next TID, so only one stage is in flight at a
            // time. With three TIDs queued, that means three enter and clear pairs and then the
            // finish log.
            RequestAllStageClearStart();
        }
        else
        {
            FunDebug.Log("================================Failed  All Stage Clear Macro!!!");
        }
    }
}


public class CheatProcessorCharacterTrainingPoint : CheatProcessorBase
            {
    public CheatProcessorCharacterTrainingPoint()
                {
        _cheatCommands = new List<string>()
        {
            "Character TrainingPoint"
        };
    }

    public override void Request()
    {
        //서버에서 케릭터 폐관 타입이 정해지지 않아서 요청하지 않음
                }

    /// <summary>
    /// Parses the training-point reply like the other callbacks but applies nothing on success.
    /// </summary>
    private void RecvCharacterTrainingPoint(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandCharacterTrainingPointResult recv = reqIFun.m_objRecv as ResGMCommandCharacterTrainingPointResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
        }
    }

    public override string GetTipMsg()
    {
        return "폐관수련포인트를 변경합니다.";
    }
            }

public class CheatProcessorTicket : CheatProcessorBase
{
    public CheatProcessorTicket()
    {
        _cheatCommands = new List<string>()
        {
            "Shoes Add",
            "Challenge Add",
            "Ticket Add",
        };
    }


    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Ticket(_param,
                                                                      RecvGmConnamdTicket);
    }

    private void RecvGmConnamdTicket(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandTicketResult recv = reqIFun.m_objRecv as ResGMCommandTicketResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // The ticket value from the reply is handed to MainGameManager as the new count.
            MainGameManager.GetClass().UpdateTicket(recv.ticket);
        }
    }

    public override string GetTipMsg()
    {
        return "입장권 수량을 증가";
    }
}

public class CheatProcessorSoulStoneLevelup : CheatProcessorBase
{
    public CheatProcessorSoulStoneLevelup()
    {
        _cheatCommands = new List<string>()
        {
            "SoulStone Levelup 0",
            "SoulStone Levelup 1",
            "SoulStone Levelup 2"
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_SoulStone_Levelup(_param,
                                                                      RecvGmConnamdSoulStoneLevelup);
    }

    private void RecvGmConnamdSoulStoneLevelup(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;


        ResGMCommandSoulstoneLevelupResult recv = reqIFun.m_objRecv as ResGMCommandSoulstoneLevelupResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            PbufCharacter pbufCharacter = MainGameManager.GetClass().GetSelectedCharacter();
            // Type, level and exp all come from the reply, so each soul stone kind updates its own
            // entry.
            pbufCharacter.UpdateSoulStone(recv.type, recv.soulstone_level, recv.exp);
        }
    }

    /// <summary>
    /// Sends each of the three commands with " 1" appended, e.g. "SoulStone Levelup 0 1", covering
    /// every soul stone type in one pass.
    /// </summary>
    public override void RunMacro()
    {
        foreach (string cheatCommand in _cheatCommands)
        {
            Singleton<IFunNetworkManager>.Instance.RequestGMCommand_SoulStone_Levelup(string.Format("{0} {1}", cheatCommand, 1),
                                                                      RecvGmConnamdSoulStoneLevelup);
        }
    }

    public override string GetTipMsg()
    {
        return "해당 신수 레벨을 변경합니다\nSoulStone Levelup 0 주작\nSoulStone Levelup 1 청룡\nSoulStone Levelup 2 백호";
    }
}

public class CheatProcessorCreateDummyUser : CheatProcessorBase
{
    public CheatProcessorCreateDummyUser()
    {
        _cheatCommands = new List<string>()
        {
            "Create Dummy User",
        };
    }

    public override void Request()
    {
        // This request takes no parameter, so any text set through Param is ignored.
        Singleton<IFunNetworkManager>.Instance.Request_CreateDummyUser(RecvGmConnamdCreateDummyUser);
    }

    private void RecvGmConnamdCreateDummyUser(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;

        ResChallengeDummyData recv = reqIFun.m_objRecv as ResChallengeDummyData;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
        }
    }

    public override void RunMacro()
    {
    }

    public override string GetTipMsg()
    {
        return "더미 유저를 생성합니다.\n";
    }
}

public class CheatProcessorCreateTestAccount : CheatProcessorBase
{
    public CheatProcessorCreateTestAccount()
    {
        _cheatCommands = new List<string>()
        {
            string.Empty
        };
    }

    /// <summary>
    /// Drops the first character of _param, then expects exactly three comma-separated fields:
    /// name, start number and last number. For example, a remainder of "abc,0,10" sends account
    /// "abc" with start 0 and last 10. Any other field count only logs and sends nothing.
    /// </summary>
    public override void Request()
    {
        string param = _param.Remove(0, 1); // 파라미터로 넘어온 계정명, 시작번호, 마지막 번호
        string[] account = param.Split(',');
        if (account.Length != 3)
        {
            FunDebug.Log("입력한 데이타가 형식에 맞지 않습니다.");
            return;
        }

        int startNum = 0;
        int lastNum = 0;
        if (account.Length > 1)
        {
            // Converted in place through the ref argument before being passed on.
            startNum = Value.GetInt(ref account[1], true);
        }

        if (account.Length > 2)
        {
            lastNum = Value.GetInt(ref account[2], true);
        }

        Singleton<IFunNetworkManager>.Instance.Request_CreateTestAccount(RecvGmConnamdCreateTestAccount
                                                                         , account[0], startNum, lastNum);
    }

    private void RecvGmConnamdCreateTestAccount(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;

        ResCreateTestUser recv = reqIFun.m_objRecv as ResCreateTestUser;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
        }
    }

    public override void RunMacro()
    {
    }

    public override string GetTipMsg()
    {
        return "더미 유저를 생성합니다.\n이름,0,10 -> 이와 같은 형식으로 계정명,시작번호,마지막번호 입력해주세요!";
    }
}

public class CheatProcessorMail : CheatProcessorBase
{
    public CheatProcessorMail()
    {
        _cheatCommands = new List<string>()
        {
            "Mail Ticket",
            "Mail Money",
            "Mail Item",
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_Mail(_param, RecvGmCommandMail);
    }

    private void RecvGmCommandMail(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;
        
        ResGMCommandMailResult recv = reqIFun.m_objRecv as ResGMCommandMailResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            // The new-mail indicator is turned on only when the server reports success.
            MainGameManager.GetClass().ShowNewMail(true);
        }
    }

    public override string GetTipMsg()
    {
        return "해당 재화타입과 추가량을 입력하시면 됩니다.\n( 예(골드):1 500)";
    }
}

public class CheatProcessorSkillBook : CheatProcessorBase
{
    public CheatProcessorSkillBook()
    {
        _cheatCommands = new List<string>()
        {
            "Skillbook add",
        };
    }

    public override void Request()
    {
        Singleton<IFunNetworkManager>.Instance.RequestGMCommand_SkillBook(_param, RecvGmCommandSkillBook);
    }

    private void RecvGmCommandSkillBook(RequestIFun reqIFun)
    {
        if (null == reqIFun.m_objRecv) return;

        ResGMCommandSkillbookResult recv = reqIFun.m_objRecv as ResGMCommandSkillbookResult;
        FunDebug.Log("Received an echo message: {0}", recv.result);

        if (recv.result == the_nine_messages_result.E_PROTO_RESULT._0)
        {
            PbufAccountInven inven = MainGameManager.GetClass().NetUserInfoMine.Inven;
            // The change_skillbook from the reply is merged into the local inventory.
            inven.AcquireSkillBookItem(recv.change_skillbook);
        }
    }

    public override string GetTipMsg()
    {
        return "추가할 비급서의 아이템 TID를 입력해주세요.\n( 예: 50100)";
    }
}
