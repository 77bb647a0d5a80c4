/*
 * Base for dialogs that report their result through State, which keeps the enum's default value
 * until a subclass calls HandleOk or HandleCancel.
 */
using System;

namespace SolviZa.ScenarioFrameworkCore
{
	public abstract class CDialogBase : IDisposable
	{
		public TDialogState State { get {return _State;}}

		TDialogState _State;


		#region IDisposable implementation

		public virtual void Dispose ()
		{

		}

		#endregion

		protected void HandleOk()
		{
			_State = TDialogState.Confirmed;
		}

		protected void HandleCancel()
		{
			_State = TDialogState.Canceled;
		}
	}
}
