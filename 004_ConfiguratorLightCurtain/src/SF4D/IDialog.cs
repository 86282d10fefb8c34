/*
 * Declares one event through which an implementer hands a Page to its subscribers.
 */
using System;
using System.Windows.Controls;

namespace SF4D
{
    public interface IDialog
    {
        event Action<Page> ShowDialog;
    }
}
