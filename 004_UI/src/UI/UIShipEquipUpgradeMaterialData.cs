/*
 * A UIData payload carrying a selected material id.
 */
namespace UI
{
    public class UIShipEquipUpgradeMaterialData: UIData
    {
        public int selectMaterialId;
    }
}
