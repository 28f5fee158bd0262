/*
 * Base for the floating-damage actions: the plain Start routes to OnStart with UIBattleReplay as
 * the window type, while Start<T> lets a caller pick another UIBase window.
 */
using System;

namespace UI
{
    /// <summary>
    /// 血弹飘字ui表现流程组件【父类】
    /// </summary>
    public class DamageHUDActionBase : UIReplayPerformBase
    {
       public DamageHUDActionBase(Action end = null, int sort = 0) : base(end, sort) { }

       public override bool Start(out bool needImmediateEnd)
       {
           return OnStart<UIBattleReplay>(out needImmediateEnd);
       }
       
       public override void Stop(bool bClear){}
       
       protected virtual bool OnStart<T>(out bool needImmediateEnd) where T : UIBase
       {
           needImmediateEnd = true; return true;
       }
       
       public bool Start<T>(out bool needImmediateEnd) where T : UIBase
       {
           return OnStart<T>(out needImmediateEnd);
       }
    }
}
