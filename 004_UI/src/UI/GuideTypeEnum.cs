using alteria;
using UnityEngine;

namespace UI
{
    /// <summary>
    /// 引导类型
    /// </summary>
    public enum GuideTypeEnum
    {
        None = 0,
        Click,          // 点击按钮引导
        Dialogue,       // 剧情对话
        OpenRefreshCustomer, // 刷新顾客引导
        OpenUI,         // 打开某个界面
        EnterScene,     // 切换场景
        AddSceneObject, // 添加场景物体
        Reward,         // 领奖引导
        GuideTask,      // 引导大任务
        DeleteSceneObject,  // 移除场景物品
        CreateCustomer, // 产生顾客
        WaitTaskFinish, // 顾客任务完成
        ClickArea = 100,      // 点击舞台区域
        HideUI = 101,          // 隐藏Ui
    }
}
