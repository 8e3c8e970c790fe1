/*
 * Keeps a stack of UI contexts and tells each one's view when it enters, is paused, exits or
 * resumes. UIManager gives each context's view.
 */
using System.Collections.Generic;

namespace ZendaRa
{
    /// <summary>
    /// The UI stack: the top context's view is active, the ones below are paused.
    /// </summary>
    public class ContextManager : Singleton<ContextManager>
    {
        private readonly Stack<BaseContext> contextStack = new Stack<BaseContext>();

        public void Push(BaseContext nextContext)
        {
            // Pauses the old top before pushing the new one. A push onto an empty stack only
            // enters the new view.
            if (contextStack.Count > 0)
            {
                BaseContext current = contextStack.Peek();
                UIManager.Instance.GetView(current).OnPause(current);
            }
            contextStack.Push(nextContext);
            UIManager.Instance.GetView(nextContext).OnEnter(nextContext);
        }

        public void Pop()
        {
            // Popping an empty stack does nothing.
            if (contextStack.Count == 0)
            {
                return;
            }
            BaseContext current = contextStack.Pop();
            UIManager.Instance.GetView(current).OnExit(current);
            if (contextStack.Count > 0)
            {
                BaseContext last = contextStack.Peek();
                UIManager.Instance.GetView(last).OnResume(last);
            }
        }

        public void Clear()
        {
            // Drops the contexts without calling OnExit, so their views stay as they were.
            contextStack.Clear();
        }
    }
}
