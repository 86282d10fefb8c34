/*
 * Declares a single event with no arguments that implementers raise for subscribers to handle.
 */
using System;

namespace SF4D
{
    public interface IGoBack
    {
        /// <summary>
        /// 点击返回按钮后触发
        /// </summary>
        event Action PageGoBack;
    }
}
