/*
 * Shows a wait cursor for as long as an instance is alive. Construction pushes Wait onto a static
 * stack, and Dispose pops it and shows the new top entry, or Default if the stack is empty.
 * InstantiateCursor disposes the instance held in the static slot before storing a new one.
 */
using System;
using System.Collections.Generic;

public class WaitCursor : IDisposable
{
    public static WaitCursor _currentWaitCursor;

    static Stack<CursorState> s_Stack = new Stack<CursorState>();

    public WaitCursor()
    {
        s_Stack.Push(CursorState.Wait);
        GameController.This.StylesResources.SetCursor(CursorState.Wait);
    }

    public void Dispose()
    {
        // The guard means Dispose on an empty stack does not throw, and the cursor falls back to
        // Default.
        if (s_Stack.Count > 0)
            s_Stack.Pop();

        var newCursor = s_Stack.Count > 0 ? s_Stack.Peek() : CursorState.Default;
        GameController.This.StylesResources.SetCursor(newCursor);
    }

    public static void InstantiateCursor()
    {
        ResetCursorState();
        _currentWaitCursor = new WaitCursor();
    }

    public static void ResetCursorState()
    {
        if (_currentWaitCursor != null)
            _currentWaitCursor.Dispose();
        _currentWaitCursor = null;
    }
}
