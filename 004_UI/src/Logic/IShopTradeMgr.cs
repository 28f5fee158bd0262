/*
 * Declares a shop trade manager that tracks customers by long ID: TryGetCustomerData looks one up,
 * GetCustomerIDs enumerates them, and each request on a customer reports its outcome as an
 * ErrorCode.
 */
using System.Collections.Generic;
using GameCommon;

namespace Logic
{
	public interface IShopTradeMgr
	{
		void UpdateCustomerStatus();
		bool TryGetCustomerData(long customerID, out alteria.CustomerData data);
		IEnumerable<long> GetCustomerIDs();
		ErrorCode RequestVisitFurniture(long customerID, int furnitureCfgID);
		ErrorCode RequestDeleteCustomer(long customerID);
		ErrorCode RequestRefuseCustomer(long customerID);
		ErrorCode RequestCheckCustomerBuyData(long customerID);
		/// <summary>
		/// Batch form of RequestCheckCustomerBuyData, taking any enumerable of customer IDs.
		/// </summary>
		ErrorCode RequestCheckCustomersBuyData(IEnumerable<long> customerIDs);
	}
}
