/*
 * Events from the view: click, double click, move, down, up and wheel with PXEventArgs.ViewMouse,
 * key down and up with Windows Forms KeyEventArgs, object selection with its own argument type,
 * and ModelUpdated, Undo and Redo as plain EventHandler events carrying only EventArgs.
 */
using System;
using System.Windows.Forms;
using PEPlugin.SDX;
using PEPlugin.Pmx;

namespace PXCPlugin.Event
{
    public interface IPXViewEventListener
    {
        event EventHandler<PXEventArgs.ViewMouse> MouseClick;
        event EventHandler<PXEventArgs.ViewMouse> MouseDoubleClick;
        event EventHandler<PXEventArgs.ViewMouse> MouseMove;
        
        event EventHandler<PXEventArgs.ViewMouse> MouseDown;
        event EventHandler<PXEventArgs.ViewMouse> MouseUp;
        
        event EventHandler<PXEventArgs.ViewMouse> MouseWheel;
        
        event EventHandler<KeyEventArgs> KeyDown;
        event EventHandler<KeyEventArgs> KeyUp;
        
        event EventHandler<PXEventArgs.ViewObjectSelected> ObjectSelected;
        event EventHandler ModelUpdated;

        event EventHandler Undo;
        event EventHandler Redo;
    }
}
