/*
 * Something that can gain and lose focus and that reports its position in 2D.
 */
using UnityEngine;

public interface IFocus
{
	void Focus();
	void DeFocus();
	Vector2 position2D { get; }
}
