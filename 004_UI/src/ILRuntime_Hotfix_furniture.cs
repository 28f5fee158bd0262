/*
 * Registers the furniture, room expansion, skin, hero display and production messages from the
 * alteria namespace with PType. Each entry pairs a package-qualified name with its Type and a
 * factory lambda. Unity calls ILRuntime_Initialize once after the first scene loads, and it only
 * forwards to Initialize. Initialize is public, so startup code can also call it directly. The
 * class keeps no state of its own.
 */
using UnityEngine;
using ProtoBuf;
using alteria;
using GARBEZO.Google.Protobuf;

public class ILRuntime_Hotfix_furniture
{
/// <summary>
/// Unity needs a static method for RuntimeInitializeOnLoadMethod and runs it once per launch at
/// AfterSceneLoad, after the first scene's objects have loaded and run Awake. Any Awake code that
/// needs these names registered must call Initialize itself.
/// </summary>
[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)] private static  void ILRuntime_Initialize(){
		Initialize();
	}
	/// <summary>
	/// Makes one RegisterType call per message, passing the name string, the Type and a factory.
	/// Nothing here compares the string with the type, so each added line must name the same class
	/// in all three places.
	/// </summary>
	public static void Initialize()
	{
					// Each key is the package prefix "alteria." plus the message name, so a lookup by
					// name only matches when the sender uses the same package-qualified spelling.
					PType.RegisterType("alteria.CreateFurnitureReq", typeof(CreateFurnitureReq), () => { return new CreateFurnitureReq();});
			// Each lambda builds a new object every time it is invoked. For example, two calls to
			// the CreateFurnitureAck factory give two separate instances.
			PType.RegisterType("alteria.CreateFurnitureAck", typeof(CreateFurnitureAck), () => { return new CreateFurnitureAck();});
			PType.RegisterType("alteria.ChangeFurniturePosReq", typeof(ChangeFurniturePosReq), () => { return new ChangeFurniturePosReq();});
			PType.RegisterType("alteria.ChangeFurniturePosAck", typeof(ChangeFurniturePosAck), () => { return new ChangeFurniturePosAck();});
			PType.RegisterType("alteria.PutFurnitureToCellarReq", typeof(PutFurnitureToCellarReq), () => { return new PutFurnitureToCellarReq();});
			PType.RegisterType("alteria.PutFurnitureToCellarAck", typeof(PutFurnitureToCellarAck), () => { return new PutFurnitureToCellarAck();});
			PType.RegisterType("alteria.PutFurnitureToRoomReq", typeof(PutFurnitureToRoomReq), () => { return new PutFurnitureToRoomReq();});
			PType.RegisterType("alteria.PutFurnitureToRoomAck", typeof(PutFurnitureToRoomAck), () => { return new PutFurnitureToRoomAck();});
			// FurnitureNtf is registered on its own, with no Req or Ack of the same name in this
			// method.
			PType.RegisterType("alteria.FurnitureNtf", typeof(FurnitureNtf), () => { return new FurnitureNtf();});
			// The four expansion operations (Start, ExpansionAdditional, Finish, Pay) each
			// register a Req and then its Ack.
			PType.RegisterType("alteria.StartExpansionRoomReq", typeof(StartExpansionRoomReq), () => { return new StartExpansionRoomReq();});
			PType.RegisterType("alteria.StartExpansionRoomAck", typeof(StartExpansionRoomAck), () => { return new StartExpansionRoomAck();});
			PType.RegisterType("alteria.ExpansionAdditionalRoomReq", typeof(ExpansionAdditionalRoomReq), () => { return new ExpansionAdditionalRoomReq();});
			PType.RegisterType("alteria.ExpansionAdditionalRoomAck", typeof(ExpansionAdditionalRoomAck), () => { return new ExpansionAdditionalRoomAck();});
			PType.RegisterType("alteria.FinishExpansionRoomReq", typeof(FinishExpansionRoomReq), () => { return new FinishExpansionRoomReq();});
			PType.RegisterType("alteria.FinishExpansionRoomAck", typeof(FinishExpansionRoomAck), () => { return new FinishExpansionRoomAck();});
			PType.RegisterType("alteria.PayExpansionRoomReq", typeof(PayExpansionRoomReq), () => { return new PayExpansionRoomReq();});
			PType.RegisterType("alteria.PayExpansionRoomAck", typeof(PayExpansionRoomAck), () => { return new PayExpansionRoomAck();});
			PType.RegisterType("alteria.UnlockFurnitureSkinReq", typeof(UnlockFurnitureSkinReq), () => { return new UnlockFurnitureSkinReq();});
			PType.RegisterType("alteria.UnlockFurnitureSkinAck", typeof(UnlockFurnitureSkinAck), () => { return new UnlockFurnitureSkinAck();});
			// UnlockFurnitureSkinNtf is the only Ntf in the skin group; ChangeFurnitureSkin and
			// ModifyFloorSkin register just Req and Ack.
			PType.RegisterType("alteria.UnlockFurnitureSkinNtf", typeof(UnlockFurnitureSkinNtf), () => { return new UnlockFurnitureSkinNtf();});
			PType.RegisterType("alteria.ChangeFurnitureSkinReq", typeof(ChangeFurnitureSkinReq), () => { return new ChangeFurnitureSkinReq();});
			PType.RegisterType("alteria.ChangeFurnitureSkinAck", typeof(ChangeFurnitureSkinAck), () => { return new ChangeFurnitureSkinAck();});
			PType.RegisterType("alteria.ModifyFloorSkinReq", typeof(ModifyFloorSkinReq), () => { return new ModifyFloorSkinReq();});
			PType.RegisterType("alteria.ModifyFloorSkinAck", typeof(ModifyFloorSkinAck), () => { return new ModifyFloorSkinAck();});
			PType.RegisterType("alteria.UnlockFurnitureDecorateSkinNtf", typeof(UnlockFurnitureDecorateSkinNtf), () => { return new UnlockFurnitureDecorateSkinNtf();});
			PType.RegisterType("alteria.ChangeFurnitureDecorateSkinReq", typeof(ChangeFurnitureDecorateSkinReq), () => { return new ChangeFurnitureDecorateSkinReq();});
			PType.RegisterType("alteria.ChangeFurnitureDecorateSkinAck", typeof(ChangeFurnitureDecorateSkinAck), () => { return new ChangeFurnitureDecorateSkinAck();});
			PType.RegisterType("alteria.BuyFurnitureDecorateSkinReq", typeof(BuyFurnitureDecorateSkinReq), () => { return new BuyFurnitureDecorateSkinReq();});
			PType.RegisterType("alteria.BuyFurnitureDecorateSkinAck", typeof(BuyFurnitureDecorateSkinAck), () => { return new BuyFurnitureDecorateSkinAck();});
			// These two names differ in word order (HeroDisplay versus DisplayHero), so a lookup
			// must use each spelling exactly as written here.
			PType.RegisterType("alteria.CancelFurnitureHeroDisplayReq", typeof(CancelFurnitureHeroDisplayReq), () => { return new CancelFurnitureHeroDisplayReq();});
			PType.RegisterType("alteria.CancelFurnitureHeroDisplayAck", typeof(CancelFurnitureHeroDisplayAck), () => { return new CancelFurnitureHeroDisplayAck();});
			PType.RegisterType("alteria.ChangeFurnitureDisplayHeroReq", typeof(ChangeFurnitureDisplayHeroReq), () => { return new ChangeFurnitureDisplayHeroReq();});
			PType.RegisterType("alteria.ChangeFurnitureDisplayHeroAck", typeof(ChangeFurnitureDisplayHeroAck), () => { return new ChangeFurnitureDisplayHeroAck();});
			PType.RegisterType("alteria.ReceiveFurnitureProductionReq", typeof(ReceiveFurnitureProductionReq), () => { return new ReceiveFurnitureProductionReq();});
			PType.RegisterType("alteria.ReceiveFurnitureProductionAck", typeof(ReceiveFurnitureProductionAck), () => { return new ReceiveFurnitureProductionAck();});
			}

}
