using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace DataEditor.IHM
{
    /// <summary>
    /// Gestion du busy cursor (une seule fois)
    /// </summary>
    public class WaitCursor : IDisposable
    {
        public static WaitCursor _currentWaitCursor;

        /// <summary>
        /// One stack shared by all instances, so nested waits work. Each constructor pushes and
        /// each Dispose pops. The override cursor returns to null only when the last one is
        /// disposed.
        /// </summary>
        private static Stack<Cursor> s_Stack = new Stack<Cursor>();

        public WaitCursor()
        {
            s_Stack.Push(Cursors.Wait);

            // The cursor is assigned only when it differs, which avoids a needless cursor change
            // when waits are nested.
            if (Mouse.OverrideCursor != Cursors.Wait)
                Mouse.OverrideCursor = Cursors.Wait;
        }

        public void Dispose()
        {
            s_Stack.Pop();

            Cursor cursor = s_Stack.Count > 0 ? s_Stack.Peek() : null;

            if (cursor != Mouse.OverrideCursor)
                Mouse.OverrideCursor = cursor;
        }


        public static void InstantiateCursor()
        {
            // The shared instance pushes onto the same stack as any other WaitCursor; an earlier
            // shared instance is released first.
            ResetCursorState();
            _currentWaitCursor = new WaitCursor();
        }

        /// <summary>
        /// Releases the shared instance created by InstantiateCursor.
        /// </summary>
        public static void ResetCursorState()
        {
            if (_currentWaitCursor != null)
            {
                _currentWaitCursor.Dispose();
                _currentWaitCursor = null;
            }
        }

    }
}
