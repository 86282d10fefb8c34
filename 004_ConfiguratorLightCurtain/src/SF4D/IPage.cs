/*
 * Declares a page that reports whether it is modified, saves its setting data with a bool result,
 * and raises an event carrying a Page.
 */
using System;
using System.Windows.Controls;

namespace SF4D
{
    public interface IPage
    {
        bool IsPageModified { get; }

        bool SaveSettingData();

        event Action<Page> ShowPage;
    }
}
