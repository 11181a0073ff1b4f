/*
 * Names the kinds of swipe or tap gesture a touch can produce.
 */
using UnityEngine;

public enum ESwipeDirection
{
	None,
	Tap,
	Up,
	Down,
	Left,
	Right,
	UpLeft,
	UpRight,
	DownLeft,
	DownRight,
};
