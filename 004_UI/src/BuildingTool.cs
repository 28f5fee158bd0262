/*
 * Batch-edits the building hierarchy under this object. Every direct child is expected to carry a
 * TownBuildingConfig, and each method walks those children in index order and acts on the config's
 * locked and unlocked models. Replace rebuilds each building into fixed "Lock" and "Unlock" child
 * objects and points the config at them. Rename and BindLoader derive object names and display
 * keys from buildingID, and the Show/Hide methods toggle one model set across all buildings.
 */
using UnityEngine;
using UnityEngine.Serialization;
using Utils;
using Logic;
using GARBEZO;

public class BuildingTool : MonoBehaviour
{
    /// <summary>
    /// For buildingID 12 the models become "Building_12_Lock" and "Building_12_Unlock", so both
    /// models must be assigned. After renaming, the objects made by Replace no longer match its
    /// "Lock"/"Unlock" lookups, so running Replace again creates fresh ones.
    /// </summary>
    private void Rename()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            var go = transform.GetChild(i).gameObject;
            var cfg = go.GetComponent<TownBuildingConfig>();
            cfg.lockedModel.name = $"Building_{cfg.buildingID}_Lock";
            cfg.unlockedModel.name = $"Building_{cfg.buildingID}_Unlock";
        }
    }

    private void Replace()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            var tr = transform.GetChild(i);
            var cfg = tr.GetComponent<TownBuildingConfig>();
            // Reuses an existing child named "Lock", so repeated runs do not stack duplicates;
            // otherwise a new one is created under this building.
            var lockedTr = tr.Find("Lock");
            if(lockedTr == null)
            {
                lockedTr = new GameObject("Lock").transform;
                lockedTr.parent = tr;
            }

            // With no old model, the empty Lock object is still created and assigned below, just
            // without a copied pose or collider.
            if(cfg.lockedModel != null)
            {
                lockedTr.localPosition = cfg.lockedModel.transform.localPosition;
                lockedTr.localRotation = cfg.lockedModel.transform.localRotation;
                lockedTr.localScale = cfg.lockedModel.transform.localScale;
                // The collider is added even when the old model has none, and in that case it
                // keeps its default size and center.
                if(!lockedTr.TryGetComponent(out BoxCollider boxCollider))
                {
                    boxCollider = lockedTr.gameObject.AddComponent<BoxCollider>();
                }

                if(cfg.lockedModel.TryGetComponent(out BoxCollider boxCollider2))
                {
                    boxCollider.size = boxCollider2.size;
                    boxCollider.center = boxCollider2.center;
                }
            }

            var unlockedTr = tr.Find("Unlock");
            if(unlockedTr == null)
            {
                unlockedTr = new GameObject("Unlock").transform;
                unlockedTr.parent = tr;
            }

            if(cfg.unlockedModel != null)
            {
                unlockedTr.localPosition = cfg.unlockedModel.transform.localPosition;
                unlockedTr.localRotation = cfg.unlockedModel.transform.localRotation;
                unlockedTr.localScale = cfg.unlockedModel.transform.localScale;
                if(!unlockedTr.TryGetComponent(out BoxCollider boxCollider))
                {
                    boxCollider = unlockedTr.gameObject.AddComponent<BoxCollider>();
                }

                if(cfg.unlockedModel.TryGetComponent(out BoxCollider boxCollider2))
                {
                    boxCollider.size = boxCollider2.size;
                    boxCollider.center = boxCollider2.center;
                }
            }

            // Assigned only after both copies, because the copies read the old model references
            // that these lines overwrite.
            cfg.lockedModel = lockedTr.gameObject;
            cfg.unlockedModel = unlockedTr.gameObject;
        }
    }

    private void BindLoader()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            var cfg = transform.GetChild(i).GetComponent<TownBuildingConfig>();

            // Keys follow the same pattern as Rename, e.g. "DK_Building_12_Lock", and both loaders
            // get destroyWhenRelease set.
            var loaderLocked = cfg.lockedModel.CheckAddComponent<GameObjectLoader>();
            loaderLocked.DisplayKey = $"DK_Building_{cfg.buildingID}_Lock";
            loaderLocked.destroyWhenRelease = true;

            var loaderUnlocked = cfg.unlockedModel.CheckAddComponent<GameObjectLoader>();
            loaderUnlocked.DisplayKey = $"DK_Building_{cfg.buildingID}_Unlock";
            loaderUnlocked.destroyWhenRelease = true;
        }
    }

    private void HideLocked()
    {
        // Each Show/Hide method touches only one model set, so locked and unlocked visibility are
        // controlled independently.
        for(int i = 0; i < transform.childCount; i++)
        {
            var cfg = transform.GetChild(i).GetComponent<TownBuildingConfig>();
            cfg.lockedModel.SetActive(false);
        }
    }

    private void ShowLocked()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            var cfg = transform.GetChild(i).GetComponent<TownBuildingConfig>();
            cfg.lockedModel.SetActive(true);
        }
    }

    private void HideUnlocked()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            var cfg = transform.GetChild(i).GetComponent<TownBuildingConfig>();
            cfg.unlockedModel.SetActive(false);
        }
    }

    private void ShowUnlocked()
    {
        for(int i = 0; i < transform.childCount; i++)
        {
            var cfg = transform.GetChild(i).GetComponent<TownBuildingConfig>();
            cfg.unlockedModel.SetActive(true);
        }
    }
}
