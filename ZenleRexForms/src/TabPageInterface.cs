using System;

namespace ZenleRex.Forms
{
    // This intercae defines services that the TabPageColInterface expects from its
    // memebers.
    public interface TabPageInterface
    {
        /// <summary>
        /// Gives the page its parent for entry, focus and repaint events.
        /// </summary>
        void InitCallBack(TabPageCallbackInterface callBack);
        Object Tag { get; set; }
        Object Control { get; }
        string Name { get; set; }
        string Title { get; }
        bool Selected { set; }
        /// <summary>
        /// Called before Reset so the page can prepare; callers should keep this order.
        /// </summary>
        void PreReset();
        void Reset();
    }
}
