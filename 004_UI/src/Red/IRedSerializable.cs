/*
 * Persistable red point state with a save flag, a settable dirty flag, and serialize and
 * deserialize hooks.
 */
namespace Red
{
	public interface IRedSerializable
	{
		bool NeedSave { get; }
		bool BDirty { get; set; }
		void Serialize();
		void Deserialize();
	}
}
