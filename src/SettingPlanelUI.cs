/*
 * Settings panel whose only behaviour is closing itself through PanelManager when its Exit button
 * is clicked.
 */
using UnityEngine;
using UnityEngine.UI;
using CommonWorkFlow;
using CommonWorkFlow.UIBase;



public class SettingPlanelUI : BaseView
{
    private Button ExitButton;

    private void Awake()
    {
        ExitButton = transform.Find("Exit").GetComponent<Button>();
        ExitButton.onClick.AddListener(ExitSetting);
    }

    public void ExitSetting()
    {
        PanelManager.instance.CloseCurrentPanel();
    }
}
