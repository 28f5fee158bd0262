/*
 * A ModelDisplayData that keeps its model position, scale and rotation in its own Transform and
 * its display key in a serialized field. Each transform setter writes the Transform and then calls
 * UpdateModelTransform. Enabling and disabling register and unregister it with the nearest
 * ModelDisplayConfig among its parents, and destroying it calls Clear.
 */
using UnityEngine;
using UnityEngine.UI;
using UI;

public class ModelDisplayChild : ModelDisplayData
{
    public string extraRootName;
    [SerializeField]
    private string mDisplayKey;
    
    public override Vector3 ModelScale
    {
        get => transform.localScale;
        set
        {
            transform.localScale = value;
            UpdateModelTransform();
        }
    }

    public override Vector3 ModelPosition
    {
        get
        {
            var t = transform;
            var pos = t.position;
            return t.localPosition;
        }
        set
        {
            transform.localPosition = value;
            UpdateModelTransform();
        }
    }

    public override Vector3 ModelEur
    {
        // Rotation is read and written in world space through eulerAngles, while scale and
        // position are local.
        get => transform.eulerAngles;
        set
        {
            transform.eulerAngles = value;
            UpdateModelTransform();
        }
    }

    public override string DisplayKey
    {
        get { return mDisplayKey; }
        set
        {
            // Only a changed key triggers UpdateDisplayKey, and only while the object is active
            // and the game is playing; otherwise the key is just stored.
            if (mDisplayKey != value)
            {
                mDisplayKey = value;
                if (gameObject.activeSelf && Application.isPlaying)
                {
                    UpdateDisplayKey();
                }
            }
        }
    }

    void OnEnable()
    {
        var config = GetComponentInParent<ModelDisplayConfig>();
        config?.AddExtraModel(this);
    }

    void OnDisable()
    {
        var config = GetComponentInParent<ModelDisplayConfig>();
        config?.RemoveExtraModel(this);
    }

    void OnDestroy()
    {
        Clear();
    }
}
