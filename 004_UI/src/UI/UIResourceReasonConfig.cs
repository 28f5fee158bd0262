/*
 * Serialized reason filter lists, hidden from the Inspector: one general, one for popups.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI
{
    public class UIResourceReasonConfig : MonoBehaviour
    {
        [SerializeField, HideInInspector] public List<string> filterReasons = new List<string>();
        [SerializeField, HideInInspector] public List<string> filterPopUpReasons = new List<string>();
    }
}
