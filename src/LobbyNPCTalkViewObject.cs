/*
 * Holds an NPC table id on a talk view object.
 */
using UnityEngine;

public class LobbyNPCTalkViewObject : MonoBehaviour
{
    public int nNPCTid;
}
