/*
 * An empty MonoBehaviour: adding it to an object gives that object no behaviour.
 */
using UnityEngine;

public class BridgeScript : MonoBehaviour
{
}
