using System.Collections.Generic;

namespace TorvoLor.Framework
{
	/// <summary>
	/// A stack of interface states: the top one gets Update, all are drawn bottom to top.
	/// </summary>
	public class StateMachine
	{
		private List<IState> _states = new List<IState>();

		public bool hasMultipleStates
		{
			get { return _states.Count > 1; }
		}

		public void Push(IState state)
		{
			_states.Add(state);
			state.Enter();
		}

		public void Pop()
		{
			if (_states.Count == 0)
			{
				return;
			}

			IState top = _states[_states.Count - 1];
			_states.RemoveAt(_states.Count - 1);
			top.Exit();
		}

		public void SwitchTo(IState state)
		{
			while (_states.Count > 0)
			{
				Pop();
			}

			Push(state);
		}

		public void Update()
		{
			if (_states.Count > 0)
			{
				_states[_states.Count - 1].Update();
			}
		}

		public void OnGUI()
		{
			foreach (IState state in _states.ToArray())
			{
				state.OnGUI();
			}
		}
	}
}
