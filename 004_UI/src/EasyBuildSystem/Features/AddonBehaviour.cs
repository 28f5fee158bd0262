/*
 * Empty MonoBehaviour base type with no members of its own.
 */
using UnityEngine;

namespace EasyBuildSystem.Features
{
	public class AddonBehaviour : MonoBehaviour
	{
		// Empty
	}
}
