/*
 * Reads a troop point's position, rotation, id and type id from a stream in that order.
 */
using System.IO;
using Game.Extensions;

namespace Extend
{
    public class TroopPointConfig : DataImportComp
    {
        public int id;
        public int typeID;
        
        public override void Read(Stream stream)
        {
            transform.position = stream.ReadVector3();
            transform.rotation = stream.ReadQuaternion();

            id = stream.ReadInt();
            typeID = stream.ReadInt();
        }
    }
}
