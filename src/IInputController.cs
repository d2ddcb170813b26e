/*
 * Exposes the input scheme currently in use; InputController implements it.
 */
using UnityEngine;
using TorvoLor.Framework;

public interface IInputController
{
	InputScheme inputScheme { get; }
}
