/*
 * Carries one component's serialized state for an object and writes it to storage on Commit.
 * Assign serializes the model with a base-128 length prefix into a pooled stream chosen by the
 * expected size. Commit hands the stream's bytes to storage under the object id and component
 * category. ClearData returns the stream to the pool whose block size matches its capacity. When
 * ResetCounts has created UpdateCounts, each Assign also records per-key counts and byte totals,
 * which DumpCounts logs.
 */
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Gameplay
{
    public class WSUAddComponent : WorldStateUpdate
    {
        /// <summary>
        /// A running tally for one key: how many updates, the bytes summed over them, and the bytes
        /// of the latest one.
        /// </summary>
        public struct UpdateData
        {
            public int UpdateCount;
            public int TotalSize;
            public int LastSize;

            public override string ToString()
            {
                return $"[Count: {UpdateCount,5}, TotalBytes: {TotalSize,10}, LastBytes: {LastSize,10}]";
            }
        }
        /// <summary>
        /// A null value turns tracking off; ResetCounts creates a new, empty dictionary.
        /// </summary>
        public static Dictionary<string, UpdateData> UpdateCounts = null;

        public MemoryStream DataStream = null;

        public override string ToString()
        {
            return ObjectId.ToString() + " " + ComponentCategory.ToString();
        }

        public static void ResetCounts()
        {
            UpdateCounts = new Dictionary<string, UpdateData>();
        }

        public static void DumpCounts()
        {
            if (UpdateCounts != null)
            {
                CoreUtil.ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Information, "--------- BEGIN COMPONENT UPDATE DUMP ---------");
                // Logs at most the 100 keys with the largest byte totals, largest first.
                foreach (var kvp in UpdateCounts.OrderByDescending(item => item.Value.TotalSize).Take(100))
                {
                    CoreUtil.ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Information, string.Format("{0,25}", kvp.Key) + ": " + kvp.Value.ToString());
                }
                CoreUtil.ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Information, "--------- END COMPONENT UPDATE DUMP ---------");
            }
        }

        /// <summary>
        /// Picks the first pool whose block size fits. A size beyond the XL block gets a plain
        /// MemoryStream of exactly that capacity, which ClearData returns to no pool.
        /// </summary>
        private void AllocateBufferBasedOnSize(int size, ObjectComponentModel _model)
        {
            if (size <= SmallBlockSize)
                DataStream = WorldStateUpdate.BuffersSmall.AcquireStream();
            else if (size <= MediumBlockSize)
                DataStream = WorldStateUpdate.BuffersMedium.AcquireStream();
            else if (size <= LargeBlockSize)
                DataStream = WorldStateUpdate.BuffersLarge.AcquireStream();
            else if (size <= XLBlockSize)
                DataStream = WorldStateUpdate.BuffersXL.AcquireStream();
            else
            {
                //huge component update
                CoreUtil.ShardEngineDebug.DebugLog(System.Diagnostics.TraceEventType.Warning, "--------- Allocated WSU byte[] larger than 2048k this is not support by the pool! " + _model.ModelCategory.ToString() + " Size: " + size.ToString() + " ---------");
                DataStream = new MemoryStream(size);
            }
        }

        /// <summary>
        /// The size starts as the model's cached serialized size. When that is -1 the dirty check
        /// is skipped, and the model is serialized straight into the stream chosen for that size.
        /// </summary>
        public void Assign(ObjectComponentModel _model)
        {
            bool sizeDirty = false;
            int size = _model.DataSize();

            if (size != -1)
                sizeDirty = _model.IsDataSizeDirty();

            // A dirty size is measured by serializing into the shared sizing buffer first, so the
            // pool choice uses the true length; for example, a 300-byte result picks the first
            // pool whose block is 300 or larger.
            if (sizeDirty)
            {
                ProtoBuf.Serializer.SerializeWithLengthPrefix(WorldStateUpdate.SizingBuffer, _model, PrefixStyle.Base128);
                size = (int)WorldStateUpdate.SizingBuffer.Length;
            }

            AllocateBufferBasedOnSize(size, _model);

            if (sizeDirty)
            {
                // The measured bytes are copied rather than serialized again, and the position is
                // set to the end as if they had been written directly. The new size is cached on
                // the model so later calls can skip the measuring pass.
                DataStream.SetLength(size);
                Buffer.BlockCopy(WorldStateUpdate.SizingBuffer.GetBuffer(), 0, DataStream.GetBuffer(), 0, size);
                DataStream.Position = size;
                _model.SetDataSize(size);

                // The shared buffer is emptied for the next measurement, which would otherwise add
                // its bytes after these.
                WorldStateUpdate.SizingBuffer.SetLength(0);
            }
            else
            {
                ProtoBuf.Serializer.SerializeWithLengthPrefix(DataStream, _model, PrefixStyle.Base128);
            }

            if (UpdateCounts != null)
            {
                // The key is the object id, a dot, and the model's full type name without its
                // first nine characters. It is cut to 24 characters to fit the dump's column.
                string _key = ObjectId.ToString() + "." + _model.GetType().ToString().Remove(0, 9);
                _key = _key.Substring(0, Math.Min(_key.Length, 24));

                if (UpdateCounts.ContainsKey(_key))
                {
                    UpdateCounts[_key] = new UpdateData
                    {
                        UpdateCount = UpdateCounts[_key].UpdateCount + 1,
                        TotalSize = UpdateCounts[_key].TotalSize + (int)DataStream.Length,
                        LastSize = (int)DataStream.Length,
                    };
                }
                else
                {
                    UpdateCounts[_key] = new UpdateData
                    {
                        UpdateCount = 1,
                        TotalSize = (int)DataStream.Length,
                        LastSize = (int)DataStream.Length,
                    };
                }
            }
        }

        public override void Commit(IWorldStateStorage _storageSystem)
        {
            // Only the first Length bytes are saved, because GetBuffer returns the whole backing
            // array.
            _storageSystem.SaveComponentRecord(ObjectId, ComponentCategory.ToString(), DataStream.GetBuffer(), (int)DataStream.Length);
        }

        /// <summary>
        /// Pooled streams are recognised by a capacity equal to a block size; any other stream is
        /// dropped.
        /// </summary>
        public override void ClearData()
        {
            int capacity = DataStream.Capacity;
            if (capacity == SmallBlockSize)
            {
                WorldStateUpdate.BuffersSmall.ReleaseStream(DataStream);
            }
            else if (capacity == MediumBlockSize)
            {
                WorldStateUpdate.BuffersMedium.ReleaseStream(DataStream);
            }
            else if (capacity == LargeBlockSize)
            {
                WorldStateUpdate.BuffersLarge.ReleaseStream(DataStream);
            }
            else if (capacity == XLBlockSize)
            {
                WorldStateUpdate.BuffersXL.ReleaseStream(DataStream);
            }
            else
            {
                DataStream = null;
            }
        }
    }
}
