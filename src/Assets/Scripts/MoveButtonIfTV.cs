/*
 * Stores a NewPos position that its empty Awake never applies.
 */
using UnityEngine;

public class MoveButtonIfTV : MonoBehaviour
{
	public Vector3 NewPos;
    void Awake()
    {
    }
}
