/*
 * Mouse events on a UI model, exposed as standard EventHandler events that handlers join with +=.
 * MouseDrag and MouseDragEnd carry PXEventArgs.UIModelMouseDrag, while every other event carries
 * PXEventArgs.UIModelMouse.
 */
using System;
using System.Windows.Forms;
using PEPlugin.SDX;
using PEPlugin.Pmx;

namespace PXCPlugin.Event
{
    public interface IPXUIModelEventListener
    {
        event EventHandler<PXEventArgs.UIModelMouse> MouseOver;
        event EventHandler<PXEventArgs.UIModelMouse> MouseDown;
        event EventHandler<PXEventArgs.UIModelMouse> MouseUp;
        event EventHandler<PXEventArgs.UIModelMouse> MouseEnter;
        event EventHandler<PXEventArgs.UIModelMouse> MouseLeave;

        event EventHandler<PXEventArgs.UIModelMouseDrag> MouseDrag;
        event EventHandler<PXEventArgs.UIModelMouseDrag> MouseDragEnd;
        event EventHandler<PXEventArgs.UIModelMouse> MouseClick;
        event EventHandler<PXEventArgs.UIModelMouse> MouseDoubleClick;
    }
}
