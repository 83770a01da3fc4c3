/*
 * Double-buffers the queue of world state updates. Producers enqueue into a locked queue, while
 * the consumer swaps in an empty spare and drains the full queue without holding the lock.
 */
using System.Collections.Generic;

using CoreUtil;
using CoreUtil.Collections;

namespace Gameplay
{
    class BackupCommandQueue : ThreadSafeQueue<WorldStateUpdate>
    {
        public void GetAndSwap(out Queue<WorldStateUpdate> _outQueue, Queue<WorldStateUpdate> _next)
        {
            lock (internalQueue)
            {
                _outQueue = internalQueue;
                internalQueue = _next;
            }
        }
    }

    public class BackupQueueBuffer
    {
        private Stack<Queue<WorldStateUpdate>> m_buffers = new Stack<Queue<WorldStateUpdate>>();
        private BackupCommandQueue m_backupQueue = new BackupCommandQueue();

        public BackupQueueBuffer()
        {
            m_buffers.Push(new Queue<WorldStateUpdate>());
        }

        public void GetQueueAndSwap(out Queue<WorldStateUpdate> _queue)
        {
            // Pop throws InvalidOperationException when no spare is stacked. The constructor
            // stacks exactly one, so every swap must be followed by PushProcessedQueue before the
            // next swap.
            m_backupQueue.GetAndSwap(out _queue, m_buffers.Pop());
        }

        public void PushProcessedQueue(Queue<WorldStateUpdate> _queue)
        {
            m_buffers.Push(_queue);
        }

        public void Enqueue(WorldStateUpdate update)
        {
            m_backupQueue.Enqueue(update);
        }
    }
}
