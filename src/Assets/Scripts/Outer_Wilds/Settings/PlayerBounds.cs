/*
 * Serializable group of four corner points plus an enable flag; the constructor always leaves
 * IsEnabled false.
 */
using UnityEngine;
using System;

[Serializable]
public struct PlayerBounds
{
	public bool IsEnabled;
    public Vector3 TopLeft;
    public Vector3 TopRight;
    public Vector3 BottomLeft;
	public Vector3 BottomRight;

	public PlayerBounds(Vector3 TopLeft, Vector3 TopRight, Vector3 BottomLeft, Vector3 BottomRight)
	{
		IsEnabled = false;
		this.TopLeft = TopLeft;
		this.TopRight = TopRight;
		this.BottomLeft = BottomLeft;
		this.BottomRight = BottomRight;
	}
}
