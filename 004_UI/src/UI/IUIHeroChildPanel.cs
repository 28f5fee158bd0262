using UnityEngine;
namespace UI
{
    /// <summary>
    /// 英雄子面板需要实现的接口
    /// </summary>
    public interface IUIHeroChildPanel
    {
        //切换英雄数据
        void SwitchHero(int heroId);
    }
}
