/*
 * Confirmation popup: SetData fills the message and an optional confirm callback. Clicks on both
 * buttons go to one handler, which dispatches by GameObject name. Close drops the callback, so a
 * reused dialog needs SetData again.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using FrameWork;

/// <summary>
/// 确认弹出框
/// </summary>
public class TipsUI : BaseUI
{
    [SerializeField]
    private Button closeBtn,sureBtn;

    [SerializeField]
    private Text contentText;

    public Action buttonSureDelegate = null; //确定按钮回调函数，可以不需要回调，直接使用传进来的为null

    protected override void Start()
    {
        EventListen.GetEventListen(closeBtn.gameObject).onClick += ButtonClick;
        EventListen.GetEventListen(sureBtn.gameObject).onClick += ButtonClick;
    }

    /// <summary>
    /// 设置文案内容和确定按钮回掉函数
    /// </summary>
    /// <param name="str">展示的文本</param>
    /// <param name="btnDelegate">确定按钮回掉如果没有传null</param>
    public void SetData(string str, Action btnDelegate)
    {
        this.contentText.text = str;
        this.buttonSureDelegate = btnDelegate;
    }

    private void ButtonClick(GameObject gameObject, UnityEngine.EventSystems.BaseEventData baseEventData)
    {
        // Dispatch depends on the GameObjects being named exactly "Close" and "Button"; any other
        // name is ignored.
        switch (gameObject.name)
        {
            case "Close":
                Close();
                break;
            case "Button":
                // When a callback is set, the sure button runs it and does not close the dialog;
                // the callback must close it if needed.
                if (buttonSureDelegate != null) {
                    buttonSureDelegate();
                } else {
                    Close();
                }
                break;
        }
    }

    protected override void Close()
    {
        base.Close();
        if (this.buttonSureDelegate != null) {
            // Each attached handler is removed before the field is nulled, so a later open cannot
            // fire a stale callback.
            foreach (Action action in this.buttonSureDelegate.GetInvocationList()) {
                this.buttonSureDelegate -= action;
            }
        }
        this.buttonSureDelegate = null;
    }
}
