
/// <summary>
/// Registers the message classes of one feature group with ProtoBuf.PType before the first scene
/// loads, in the same shape as the other registration classes. An attribute-marked private hook
/// forwards to a public Initialize, which makes one RegisterType call per class. Each call pairs
/// the name string with its Type and a lambda that returns a new instance.
/// </summary>
public class ILRuntime_Hotfix_blackMarket
{
    /// <summary>
    /// BeforeSceneLoad makes Unity call the hook once at startup, ahead of the first scene, so the
    /// types are registered before any scene code can ask for them.
    /// </summary>
    [UnityEngine.RuntimeInitializeOnLoadMethod(UnityEngine.RuntimeInitializeLoadType.BeforeSceneLoad)]
    static void ILRuntime_Initialize()
    { 
        Initialize();
    }
    /// <summary>
    /// The calls run top to bottom and nothing stops a repeat call; how a duplicate name is handled
    /// is left to RegisterType.
    /// </summary>
    public static void Initialize()
    {
        //type AutoGenerateClass
        ProtoBuf.PType.RegisterType("alteria.OpenBlackMarketReq", typeof(alteria.OpenBlackMarketReq), ()=>{return new alteria.OpenBlackMarketReq();});
        ProtoBuf.PType.RegisterType("alteria.OpenBlackMarketAck", typeof(alteria.OpenBlackMarketAck), ()=>{return new alteria.OpenBlackMarketAck();});
        ProtoBuf.PType.RegisterType("alteria.BmTaskClaimReq", typeof(alteria.BmTaskClaimReq), ()=>{return new alteria.BmTaskClaimReq();});
        ProtoBuf.PType.RegisterType("alteria.BmTaskClaimAck", typeof(alteria.BmTaskClaimAck), ()=>{return new alteria.BmTaskClaimAck();});
        ProtoBuf.PType.RegisterType("alteria.BmTaskWeekClaimReq", typeof(alteria.BmTaskWeekClaimReq), ()=>{return new alteria.BmTaskWeekClaimReq();});
        ProtoBuf.PType.RegisterType("alteria.BmTaskWeekClaimAck", typeof(alteria.BmTaskWeekClaimAck), ()=>{return new alteria.BmTaskWeekClaimAck();});
        // The ...Ntf entries in this list have no Req or Ack partner, while each ...Req here is
        // registered directly before its ...Ack.
        ProtoBuf.PType.RegisterType("alteria.BmTaskUpdateDataNtf", typeof(alteria.BmTaskUpdateDataNtf), ()=>{return new alteria.BmTaskUpdateDataNtf();});
        ProtoBuf.PType.RegisterType("alteria.IdentifyItemReq", typeof(alteria.IdentifyItemReq), ()=>{return new alteria.IdentifyItemReq();});
        ProtoBuf.PType.RegisterType("alteria.IdentifyItemAck", typeof(alteria.IdentifyItemAck), ()=>{return new alteria.IdentifyItemAck();});
        ProtoBuf.PType.RegisterType("alteria.OperateItemReq", typeof(alteria.OperateItemReq), ()=>{return new alteria.OperateItemReq();});
        ProtoBuf.PType.RegisterType("alteria.OperateItemAck", typeof(alteria.OperateItemAck), ()=>{return new alteria.OperateItemAck();});
        ProtoBuf.PType.RegisterType("alteria.BuyIdentifyCountReq", typeof(alteria.BuyIdentifyCountReq), ()=>{return new alteria.BuyIdentifyCountReq();});
        ProtoBuf.PType.RegisterType("alteria.BuyIdentifyCountAck", typeof(alteria.BuyIdentifyCountAck), ()=>{return new alteria.BuyIdentifyCountAck();});
        ProtoBuf.PType.RegisterType("alteria.UpdateIdentifyCountNtf", typeof(alteria.UpdateIdentifyCountNtf), ()=>{return new alteria.UpdateIdentifyCountNtf();});
        ProtoBuf.PType.RegisterType("alteria.SellItemGroupReq", typeof(alteria.SellItemGroupReq), ()=>{return new alteria.SellItemGroupReq();});
        ProtoBuf.PType.RegisterType("alteria.SellItemGroupAck", typeof(alteria.SellItemGroupAck), ()=>{return new alteria.SellItemGroupAck();});
        ProtoBuf.PType.RegisterType("alteria.UpdateBmItemGroupNtf", typeof(alteria.UpdateBmItemGroupNtf), ()=>{return new alteria.UpdateBmItemGroupNtf();});
        // A class added to this group needs its name string to match its typeof spelling exactly,
        // as in every line above.
        ProtoBuf.PType.RegisterType("alteria.UpdateBmGroupAndRankInfoNtf", typeof(alteria.UpdateBmGroupAndRankInfoNtf), ()=>{return new alteria.UpdateBmGroupAndRankInfoNtf();});
    }
}
