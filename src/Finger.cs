/*
 * Pairs a touch with a moved flag and a collider list.
 */
using System.Collections;
using UnityEngine;

public class Finger
{
	public Touch touch;
	public bool moved;
	public ArrayList colliders = new ArrayList();
}
