using DG.Tweening;
using UnityEngine;

/// <summary>
/// Click, data and pick handlers have empty bodies, so calling them does nothing.
/// </summary>
public class Animal : MonoBehaviour
{

	public tk2dSpriteAnimator animator;
	public bool isVisible;

	private Vector3 rotation;

	public void onClick()
	{
	}

	/// <summary>
	/// Sets the data.
	/// </summary>
	public void setData()
	{
	}

	/// <summary>
	/// Raises the pick event.
	/// </summary>
	public void onPick()
	{
	}
}
