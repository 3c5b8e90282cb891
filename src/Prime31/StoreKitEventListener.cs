/*
 * Declares an empty MonoBehaviour in the Prime31 namespace with no members.
 */
using UnityEngine;
using Prime31;


namespace Prime31
{
	public class StoreKitEventListener : MonoBehaviour
	{
	}
}
