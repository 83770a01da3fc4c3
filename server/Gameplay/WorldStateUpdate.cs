/*
 * Defines the base type of queued world state updates and the shared memory pools that back their
 * data. It provides size-class constants, four static stream pools that are created and freed
 * together, and a factory for the three concrete update kinds. The world state manager calls
 * Commit on each queued update to write it to storage, so every concrete kind must override it.
 * ComponentRecordEntry is the row shape storage returns when components are read back.
 */
using System;
using System.IO;

using CoreUtil.ShardPools;
using CoreUtil;
using QueuePriority = CoreUtil.Collections.ThreadSafePriorityQueue<Gameplay.ThreadSafeObjectHandle>.QueuePriority;

namespace Gameplay
{
    /// <summary>
    /// One stored component row. The loader groups rows by ObjectId and deserializes ComponentData
    /// with a length prefix.
    /// </summary>
    public class ComponentRecordEntry
    {
        public ulong ObjectId;
        public String ComponentCategory;
        public byte[] ComponentData;
    }

    public class WorldStateUpdate
    {
        public const int SmallBlockOnly = -1;
        public const int SmallBlockSize = 0x100;  // 256
        public const int MediumBlockSize = 0x4000 ; // 16k
        public const int LargeBlockSize = 0x80000; // 512k
        public const int XLBlockSize = 0x200000; // 2048k
        public static MemoryStream SizingBuffer ;

        public static CoreUtil.ShardPools.MemoryStreamPool BuffersSmall;
        public static CoreUtil.ShardPools.MemoryStreamPool BuffersMedium;
        public static CoreUtil.ShardPools.MemoryStreamPool BuffersLarge;
        public static CoreUtil.ShardPools.MemoryStreamPool BuffersXL;

        public ulong ObjectId;
        public ObjectComponentModel.Category ComponentCategory;

        public static void CreateMemoryBackingPools(int objThreadCount)
        {
            SizingBuffer =  new MemoryStream(0x100000) ;  // 1MB
            // The small, medium and large pools scale with the object thread count; the XL pool
            // uses fixed arguments of 1.
            BuffersSmall = new MemoryStreamPool("WSBufferPoolSmall", SmallBlockSize   , 2048 * objThreadCount, SmallBlockSize  * objThreadCount);    
            BuffersMedium = new MemoryStreamPool("WSBufferPoolMedium", MediumBlockSize , 128  * objThreadCount, 16    * objThreadCount);
            BuffersLarge = new MemoryStreamPool ("WSBufferPoolLarge", LargeBlockSize  , 16   * objThreadCount, 2     * objThreadCount);
            BuffersXL = new MemoryStreamPool    ("WSBufferPoolXL", XLBlockSize        , 1    , 1                                     );
        }

        public static void DestroyMemoryBackingPools()
        {
            SizingBuffer = new MemoryStream(0x100000);  // 1MB
            // All four pools are created together, so checking the small pool covers all of them.
            // SizingBuffer is replaced with a fresh 1 MB stream rather than set to null.
            if (BuffersSmall != null)
            {
                BuffersSmall.Free();
                BuffersSmall = null;
                BuffersMedium.Free();
                BuffersMedium = null;
                BuffersLarge.Free();
                BuffersLarge = null;
                BuffersXL.Free();
                BuffersXL = null;
            }
        }

        /// <summary>
        /// This factory method is used internally by the world state manager to generate specific updates types
        /// from a queue.
        /// 
        /// This should only be used on a single thread.
        /// </summary>
        /// <param name="updateType"></param>
        /// <returns></returns>
        public static WorldStateUpdate Create( Type updateType )
        {
            if (updateType == typeof(WSUAddComponent))
            {
                return new WSUAddComponent();
            }
            else if (updateType == typeof(WSURemoveComponent))
            {
                return new WSURemoveComponent();
            }
            else if (updateType == typeof(WSURemoveObject))
            {
                return new WSURemoveObject();
            }
            // Types are matched exactly, so any other type, including subclasses of these three,
            // yields null.
            return null;
        }

        public virtual void Commit(IWorldStateStorage _storageSystem)
        {
            // An update that does not override Commit throws here when the manager commits it.
            throw new NotSupportedException();
        }

        public virtual void ClearData()
        {
            // NoOp
        }
    }
}
