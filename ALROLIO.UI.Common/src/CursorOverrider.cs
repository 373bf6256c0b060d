using System;
using System.Windows.Input;

namespace ALROLIO.Common
{
	/// <summary>
	/// Overrides the application's mouse cursor until the returned object is disposed, which puts
	/// back the cursor that was in force before.
	/// </summary>
	public sealed class CursorOverrider : IDisposable
	{
		private readonly Cursor _previous;
		private bool _disposed;

		private CursorOverrider(Cursor cursor)
		{
			_previous = Mouse.OverrideCursor;
			Mouse.OverrideCursor = cursor;
		}

		/// <summary>The wait (hourglass) cursor.</summary>
		public static IDisposable Wait()
		{
			return new CursorOverrider(Cursors.Wait);
		}

		/// <summary>The normal cursor, e.g. while a message box is up inside a Wait block.</summary>
		public static IDisposable Default()
		{
			return new CursorOverrider(null);
		}

		public void Dispose()
		{
			if (_disposed)
				return;
			_disposed = true;
			Mouse.OverrideCursor = _previous;
		}
	}
}
