/*
 * Contract for animation controllers that can fade out, reset, and set their material colour.
 */
using UnityEngine;

internal interface IAnimationController
{
	void FadeOut();
	void Reset();
	void SetMaterialColor(Color color);	
}
