/*
 * Lists two game camera modes: without smoothing and with smoothing.
 */
using UnityEngine;

public enum GameCameraType
{
	NOSMOOTH,
	SMOOTH
}
