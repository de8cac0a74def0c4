/*
 * A FIFO byte queue kept in a circular array that grows on demand, with Write and Read each
 * holding the same private lock. rindex marks the oldest byte and available counts stored bytes;
 * the write position is derived from the two. Write first ensures free space, doubling and
 * unwrapping the array if needed, then copies in up to two segments. Read copies out at most what
 * is stored, also in up to two segments.
 */
using System;

namespace Mars.Core
{
    public class RingBuffer
    {
        private byte[] data;
        private int rindex;
        private int available;
        private readonly object cs = new object();

        public RingBuffer(int capacity)
        {
            AssertX.CheckCondition(capacity > 0);
            data = new byte[capacity];
            rindex = 0;
            available = 0;
        }

        /// <summary>
        /// Index just past the newest byte, wrapping past the end, or -1 only when full. Capacity 8
        /// with rindex 6 and available 3 gives 1.
        /// </summary>
        private int windex
        {
            get
            {
                if (available >= data.Length)
                {
                    return -1;
                }

                return rindex + available < data.Length ? rindex + available : rindex + available - data.Length;
            }
        }

        public void Write(byte[] src, int offset, int count)
        {
            lock (this.cs)
            {
                if (count == 0)
                {
                    return;
                }
                // After this call the buffer has at least count free bytes, so windex below is
                // never -1.
                MakeSureCapacity(count);

                int from = windex;
                if (data.Length - from >= count)
                {
                    Array.Copy(src, offset, data, from, count);
                }
                else
                {
                    int firstCount = data.Length - from;
                    int lastCount = count - firstCount;
                    Array.Copy(src, offset, data, from, firstCount);
                    Array.Copy(src, offset + firstCount, data, 0, lastCount);
                }

                available += count;
            }
        }

        public void Write(byte[] src)
        {
            this.Write(src, 0, src.Length);
        }

        public int Read(byte[] bs, int offset, int count)
        {
            lock (this.cs)
            {
                // Reads can be short: count is clamped to what is stored, and the return value
                // tells how many bytes were copied.
                if (available < count) count = available;

                if (rindex + count > data.Length)
                {
                    int l = data.Length - rindex;
                    int r = count - l;
                    Array.Copy(data, rindex, bs, offset, l);
                    Array.Copy(data, 0, bs, offset + l, r);
                }
                else
                {
                    Array.Copy(data, rindex, bs, offset, count);
                }

                rindex += count;
                // The modulo keeps rindex inside the array after a wrapping read.
                rindex = rindex % data.Length;
                available -= count;

                return count;
            }
        }

        public int Read(byte[] bs)
        {
            return this.Read(bs, 0, bs.Length);
        }

        private void MakeSureCapacity(int capacity)
        {
            if (data.Length - available >= capacity)
            {
                return;
            }

            var oldCap = data.Length;
            var cap = oldCap;
            while (true)
            {
                // Doubles until the free space fits; capacity 8 holding 6 bytes and asked for 5
                // becomes 16.
                cap *= 2;
                if (cap - available >= capacity)
                {
                    break;
                }
            }

            byte[] buf = new byte[cap];
            // Copies the stored bytes in order to the start of the new array, so rindex resets to
            // 0 and the write position follows directly after them.
            if (rindex + available < oldCap)
            {
                Array.Copy(data, rindex, buf, 0, available);
            }
            else
            {
                int firstCount = oldCap - rindex;
                int lastCount = available - firstCount;
                Array.Copy(data, rindex, buf, 0, firstCount);
                Array.Copy(data, 0, buf, firstCount, lastCount);
            }

            data = buf;
            rindex = 0;
        }
    }
}
