/*
 * Registers twenty-six customer and shop message types with PType, each entry pairing a full name
 * string with its Type and a lambda that returns a new instance. Unity invokes the private hook
 * after the first scene has loaded, and the hook forwards to the public Initialize; calling
 * Initialize directly runs the same list. The calls share no state and none uses another's result.
 */
using UnityEngine;
using alteria;
using ProtoBuf;
using UnityEngine.SceneManagement;
using System.Runtime.CompilerServices;

public class ILRuntime_Hotfix_trade
{
    /// <summary>
    /// The attribute makes Unity call this automatically after the first scene load, so no other
    /// code needs to touch the class for its registrations to happen.
    /// </summary>
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
    private static void ILRuntime_Initialize() { Initialize(); }
    /// <summary>
    /// Most entries come in adjacent Req/Ack pairs, while Ntf entries such as AddCustomerNtf and
    /// DeleteCustomerNtf stand alone.
    /// </summary>
    public static void Initialize()
    {
        PType.RegisterType("alteria.AddCustomerNtf", typeof(alteria.AddCustomerNtf), () => { return new alteria.AddCustomerNtf(); });
        // DeleteCustomerNtf and the later DeleteCustomerReq/Ack pair are separate types with
        // separate names, so each of the three gets its own entry.
        PType.RegisterType("alteria.DeleteCustomerNtf", typeof(alteria.DeleteCustomerNtf), () => { return new alteria.DeleteCustomerNtf(); });
        PType.RegisterType("alteria.UpdateCustomerDataNtf", typeof(alteria.UpdateCustomerDataNtf), () => { return new alteria.UpdateCustomerDataNtf(); });
        PType.RegisterType("alteria.ServeCustomerReq", typeof(alteria.ServeCustomerReq), () => { return new alteria.ServeCustomerReq(); });
        PType.RegisterType("alteria.ServeCustomerAck", typeof(alteria.ServeCustomerAck), () => { return new alteria.ServeCustomerAck(); });
        PType.RegisterType("alteria.RefuseCustomerReq", typeof(alteria.RefuseCustomerReq), () => { return new alteria.RefuseCustomerReq(); });
        PType.RegisterType("alteria.RefuseCustomerAck", typeof(alteria.RefuseCustomerAck), () => { return new alteria.RefuseCustomerAck(); });
        PType.RegisterType("alteria.ChatWithCustomerReq", typeof(alteria.ChatWithCustomerReq), () => { return new alteria.ChatWithCustomerReq(); });
        PType.RegisterType("alteria.ChatWithCustomerAck", typeof(alteria.ChatWithCustomerAck), () => { return new alteria.ChatWithCustomerAck(); });
        PType.RegisterType("alteria.SuggestCustomerReq", typeof(alteria.SuggestCustomerReq), () => { return new alteria.SuggestCustomerReq(); });
        PType.RegisterType("alteria.SuggestCustomerAck", typeof(alteria.SuggestCustomerAck), () => { return new alteria.SuggestCustomerAck(); });
        // Each factory returns a fresh object per call, so a caller that fills in fields of one
        // TradeCostOpReq does not affect any other instance.
        PType.RegisterType("alteria.TradeCostOpReq", typeof(alteria.TradeCostOpReq), () => { return new alteria.TradeCostOpReq(); });
        PType.RegisterType("alteria.TradeCostOpAck", typeof(alteria.TradeCostOpAck), () => { return new alteria.TradeCostOpAck(); });
        PType.RegisterType("alteria.CustomerVisitFurnitureReq", typeof(alteria.CustomerVisitFurnitureReq), () => { return new alteria.CustomerVisitFurnitureReq(); });
        PType.RegisterType("alteria.CustomerVisitFurnitureAck", typeof(alteria.CustomerVisitFurnitureAck), () => { return new alteria.CustomerVisitFurnitureAck(); });
        PType.RegisterType("alteria.DeleteCustomerReq", typeof(alteria.DeleteCustomerReq), () => { return new alteria.DeleteCustomerReq(); });
        PType.RegisterType("alteria.DeleteCustomerAck", typeof(alteria.DeleteCustomerAck), () => { return new alteria.DeleteCustomerAck(); });
        // CreateStrollerNtf sits between the pairs without a matching Req or Ack; any added entry
        // should keep the name, Type and constructor of one type together in one call.
        PType.RegisterType("alteria.CreateStrollerNtf", typeof(alteria.CreateStrollerNtf), () => { return new alteria.CreateStrollerNtf(); });
        PType.RegisterType("alteria.CheckCustomerBuyDataReq", typeof(alteria.CheckCustomerBuyDataReq), () => { return new alteria.CheckCustomerBuyDataReq(); });
        PType.RegisterType("alteria.CheckCustomerBuyDataAck", typeof(alteria.CheckCustomerBuyDataAck), () => { return new alteria.CheckCustomerBuyDataAck(); });
        PType.RegisterType("alteria.CustomerFinishDialogueReq", typeof(alteria.CustomerFinishDialogueReq), () => { return new alteria.CustomerFinishDialogueReq(); });
        PType.RegisterType("alteria.CustomerFinishDialogueAck", typeof(alteria.CustomerFinishDialogueAck), () => { return new alteria.CustomerFinishDialogueAck(); });
        PType.RegisterType("alteria.RandomCustomerReq", typeof(alteria.RandomCustomerReq), () => { return new alteria.RandomCustomerReq(); });
        PType.RegisterType("alteria.RandomCustomerAck", typeof(alteria.RandomCustomerAck), () => { return new alteria.RandomCustomerAck(); });
        // The last two entries are single Ntf types; a new message is added by appending one more
        // call in the same three-part form.
        PType.RegisterType("alteria.UpdateShopSpecialEventDataNtf", typeof(alteria.UpdateShopSpecialEventDataNtf), () => { return new alteria.UpdateShopSpecialEventDataNtf(); });
        PType.RegisterType("alteria.UpdateShopEnableAutoCreateCustomerNtf", typeof(alteria.UpdateShopEnableAutoCreateCustomerNtf), () => { return new alteria.UpdateShopEnableAutoCreateCustomerNtf(); });
    }
}
