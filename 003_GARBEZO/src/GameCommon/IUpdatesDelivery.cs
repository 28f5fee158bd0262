/*
 * Lets an implementer pass objects to its IUpdatesCollection through static helpers that forward
 * to the UpdatesCollection property.
 */
namespace GameCommon {
	public interface IUpdatesDelivery {
		public IUpdatesCollection UpdatesCollection { get; set; }

		static protected void Add<T>(IUpdatesDelivery delivery, T obj) where T : class =>
			delivery.UpdatesCollection.Add(obj);

		static protected void Remove<T>(IUpdatesDelivery delivery, T obj) where T : class =>
			delivery.UpdatesCollection.Remove(obj);
	}
}
