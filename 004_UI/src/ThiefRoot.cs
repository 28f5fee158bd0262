/*
 * Empty component that holds no fields and adds no behaviour.
 */
using UnityEngine;

public class ThiefRoot : MonoBehaviour
{
    
}
