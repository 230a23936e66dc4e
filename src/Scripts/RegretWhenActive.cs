/*
 * An empty component that adds no behavior by itself.
 */
using UnityEngine;

public class RegretWhenActive : MonoBehaviour {
}
