/*
 * Passes this object's Unity trigger callbacks on to optional UnityAction hooks, handing over the
 * other collider's GameObject. Awake adds a disabled trigger capsule and a disabled trigger box
 * when they are missing. SetUseTriggerType records the chosen shape as a bit flag in
 * useTriggerType, 1 for capsule and 2 for box, and destroys the other shape. SetColliderEnable
 * then turns on only the colliders whose bit is set. The size setters act only while their
 * collider still exists.
 */
using UnityEngine;
using UnityEngine.Events;

public class TriggerHandler : MonoBehaviour
{
    public UnityAction<GameObject> onTriggerEnter;
    public UnityAction<GameObject> onTriggerStay;
    public UnityAction<GameObject> onTriggerExit;

    /// <summary>
    /// Bit flags: bit 1 allows the capsule and bit 2 the box. At 0, enabling leaves both off.
    /// </summary>
    public int useTriggerType = 0;

    private void Awake()
    {
        if (!gameObject.GetComponent<CapsuleCollider>())
        {
            // Added disabled so that no trigger events fire until a type is chosen.
            CapsuleCollider collide_ = gameObject.AddComponent<CapsuleCollider>();
            collide_.enabled = false;
            collide_.isTrigger = true;
        }

        if (!gameObject.GetComponent<BoxCollider>())
        {
            BoxCollider collide_ = gameObject.AddComponent<BoxCollider>();
            collide_.enabled = false;
            collide_.isTrigger = true;
        }
    }

    /// <summary>
    /// A hook left null is skipped, so every callback is optional.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (onTriggerEnter == null)
        {
            return;
        }
        onTriggerEnter(other.gameObject);
    }

    private void OnTriggerStay(Collider other)
    {
        if (onTriggerStay == null)
        {
            return;
        }
        onTriggerStay(other.gameObject);
    }

    void OnTriggerExit(Collider other)
    {
        if (onTriggerExit == null)
        {
            return;
        }
        onTriggerExit(other.gameObject);
    }

    public void SetBoxColliderSize(float x, float y, float z)
    {
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
        if (boxCollider != null)
        {
            boxCollider.size = new Vector3(x, y, z);
        }
    }

    public void SetCapsuleColliderRadius(float radius)
    {
        CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        if (capsuleCollider != null)
        {
            capsuleCollider.radius = radius;
        }
    }

    public void SetCapsuleColliderHeight(float height)
    {
        CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        if (capsuleCollider != null)
        {
            capsuleCollider.height = height;
        }
    }

    /// <summary>
    /// 用那种Trigger
    /// </summary>
    /// <param name="triggerType">1.Capsule，2.Box</param>
    public void SetUseTriggerType(int triggerType)
    {
        // Flags build up with OR, so an earlier choice stays set. For example, 0 then 1 gives 1,
        // and then 2 gives 3.
        useTriggerType |= triggerType;
        
        // Unity defers Destroy to the end of the frame, so the shape removed below still exists
        // while this call runs.
        SetColliderEnable(true);
        
        // Values other than 1 or 2, such as 3, only update the flags and enable colliders, and
        // they destroy neither shape.
        if (triggerType == 1)
        {
            BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();
            if (boxCollider)
            {
                Destroy(boxCollider);
            }
        }
        else if(triggerType == 2)
        {
            CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
            if (capsuleCollider)
            {
                Destroy(capsuleCollider);
            }
        }
    }

    public void SetColliderEnable(bool enable)
    {
        CapsuleCollider capsuleCollider = gameObject.GetComponent<CapsuleCollider>();
        BoxCollider boxCollider = gameObject.GetComponent<BoxCollider>();

        if (enable)
        {
            if (capsuleCollider != null)
            {
                // Each collider's enabled state follows its own flag bit, so passing true can
                // still turn a collider off.
                if ((useTriggerType & 1) > 0)
                    capsuleCollider.enabled = true;
                else
                    capsuleCollider.enabled = false;
            }

            if (boxCollider != null)
            {
                if ((useTriggerType & 2) > 0)
                    boxCollider.enabled = true;
                else
                    boxCollider.enabled = false;
            }
        }
        else
        {
            if (capsuleCollider != null)
                capsuleCollider.enabled = false;

            if (boxCollider != null)
                boxCollider.enabled = false;
        }
    }
}
