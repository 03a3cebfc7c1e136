/*
 * Plays an item compose animation showing the target and source equipment, then hands control back
 * through two callbacks that Show stores. ShowResult and DirectionEndEvent only forward to those
 * callbacks, so they must run after Init and Show.
 */
using UnityEngine;
using the_nine_messages_game_item;
using the_nine_messages_game;
using the_nine_define;

public class InvenItemComposeDirection : MonoBehaviour
{
    Animator _animator;

    CItemSlot _targetItemSlot;
    CItemSlot _sourceItemSlot;

    System.Action _showResultAction;
    System.Action _directionEndListener;

    public void Init()
    {
        _animator = GetComponent<Animator>();

        _targetItemSlot = transform.FindChild("target_item_slot").GetComponent<CItemSlot>();
        _sourceItemSlot = transform.FindChild("source_item_slot").GetComponent<CItemSlot>();
    }

    public void Show(PbufEquipItem targetItem, PbufEquipItem sourceItem, System.Action showResultAction, System.Action directionEndListener)
    {
        gameObject.SetActive(true);

        // Rebind resets the animator so a repeated Show starts from its default state before the
        // trigger fires.
        _animator.Rebind();

        _targetItemSlot.SetItemID(
            targetItem, E_CATEGORY_TYPE.EQUIP_ITEM, false
        );

        _sourceItemSlot.SetItemID(
            sourceItem, E_CATEGORY_TYPE.EQUIP_ITEM, false
        );

        _showResultAction = showResultAction;
        _directionEndListener = directionEndListener;
        _animator.SetTrigger("start_direction");
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowResult()
    {
        _showResultAction();
    }

    public void DirectionEndEvent()
    {
        // The listener runs before Hide, while the object is still active.
        _directionEndListener();
        Hide();
    }

    
}
