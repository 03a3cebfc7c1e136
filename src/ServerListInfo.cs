using UnityEngine;

[SerializeField]
public class ServerListInfo
{
    public string m_strSeverID;		// 서버 ID
    public string m_strSeverIDForUI;	// 보여주는 용도로 사용되는 아이디
    public string m_strZoneID;			// 존 ID
    public string m_strName;			// 서버 이름
    public string m_strAddr;		// 게임 서버 주소
    /// <summary>
    /// Port is kept as a string here, unlike the int port of ChattingServerListInfo, so callers
    /// must convert it before connecting.
    /// </summary>
    public string m_strPort;		// 게임 서버 포트
    public int m_nRole;				// Test / General 구분을 위한 값
    public string m_strVer;			// 서버 버전 체크용
    public string m_strMd5;			// 서버 md5체크용
    public int m_nStatus;			// 서버 상태
    public int m_nBest;				// 서버 추천 여부
    public string m_strInfo;		// 서버 설명
    public string m_strUserData;	// 사용자 정의 데이터

    /// <summary>
    /// Sets nothing, so every string stays null and every int zero until the fields are filled in.
    /// </summary>
    public ServerListInfo()
    {

    }
}

public class ChattingServerListInfo
{
    public string m_strSeverID;			// 서버 ID
    public string m_strAddr;		// 채팅 서버 주소
    public int m_nPort;		// 채팅 서버 포트

    public ChattingServerListInfo()
    {

    }
}
