using System.Collections.Generic;
using UnityEngine;
using EasyBuildSystem.Features;
using EasyBuildSystem.Features.Scripts.Extensions;

/// <summary>
/// Splits the piece into timed physical copies of its listed child elements when it is destroyed.
/// </summary>
[Addon("The Forest Like", "Allows to instantiate a new preview of this piece to be able to interact with it. This allow also to activate a new child's object to each new interaction.", AddonTarget.PieceBehaviour)]
public class AddonTheForestLike : AddonBehaviour
{
    public Transform[] Elements;
    public bool AddDynamicRigidbody;
    public bool AddDynamicBoxCollider;
    /// <summary>
    /// Seconds each detached copy lives before it is destroyed.
    /// </summary>
    public float ChildrensLifeTime = 10f;

    /// <summary>
    /// Guards DetachChildren so copies are spawned at most once, even when it is called directly
    /// and again from OnDestroy.
    /// </summary>
    bool AlreadyDetached;
    bool IsExiting;
    PieceBehaviour Piece;
    GameObject Preview;
    List<Renderer> CacheRenderers;

    void Awake()
    {
        Piece = GetComponent<PieceBehaviour>();
    }

    void OnApplicationQuit()
    {
        // Set on quit so teardown does not spawn debris while the application is closing.
        IsExiting = true;
    }

    void OnDestroy()
    {
        if (IsExiting)
            return;

        DetachChildren();
    }

    /// <summary>
    /// This will detach child game object with physics.
    /// It's a vray usefull if you want to destroy a world piece object and having a physical effect on the destroyed element.
    /// </summary>
    public void DetachChildren()
    {
        // The flag is set before the loop, so a second call does nothing.
        if (AlreadyDetached)
            return;

        AlreadyDetached = true;

        foreach (Transform child in Elements)
        {
            // Missing or inactive elements are skipped, and the remaining elements are still copied.
            if (child == null)
                continue;

            if (!child.gameObject.activeSelf)
                continue;

            // Copies are created as scene roots at the child's world pose, so they are not removed
            // together with this object.
            GameObject Element = Instantiate(child.gameObject, child.transform.position, child.transform.rotation);

            if (AddDynamicRigidbody)
                Element.AddRigidbody(true, false, 2f, HideFlags.HideAndDontSave);

            if (AddDynamicBoxCollider)
            {
                BoxCollider Collider = Element.AddComponent<BoxCollider>();
                // Fits the new collider to the combined bounds of the copy's children.
                Bounds Bound = MathExtension.GetChildrenBounds(Element);

                Collider.size = Bound.size;
                Collider.center = Bound.center;
            }

            // Schedules removal of each copy, so the debris is short-lived.
            Destroy(Element, ChildrensLifeTime);
        }

        Destroy(gameObject);
    }

    /// <summary>
    /// Receives destruction of any piece; only reacts to this object's own piece.
    /// </summary>
    void OnPieceDestroyed(PieceBehaviour piece)
    {
        if (Piece != piece)
            return;

        Destroy(gameObject);
    }
}
