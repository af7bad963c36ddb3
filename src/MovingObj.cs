using UnityEngine;

/// <summary>
/// The cart prefab "Xe"; MinerMoving places and moves it.
/// </summary>
public class MovingObj : MonoBehaviour
{
}
