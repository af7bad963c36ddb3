/*
 * Empty component registered under an Add Component menu entry, with no fields or behavior.
 */
using UnityEngine;

[AddComponentMenu("Simple Sprite Combine")]
public class SimpleSpriteCombine : MonoBehaviour
{
}
