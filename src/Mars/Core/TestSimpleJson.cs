/*
 * Benchmarks four ways of serializing and deserializing a Dbase: JsonFx text JSON,
 * JsonTextWriter/JsonTextReader, and JsonBinaryWriter/JsonBinaryReader over a PacketWriter buffer
 * with the second Encode argument set to true or false. Each method repeats its operation a given
 * number of times and measures elapsed wall-clock ticks from DateTime.Now. It prints the average
 * microseconds per run to the console, and serializers also print the encoded size in bytes.
 * Deserializers prepare their input once before timing starts. Test runs all eight in a fixed
 * order.
 */
using System;
using System.Text;
using System.Collections.Generic;



namespace Mars.Core
{
    public class TestSimpleJson
    {
        public static void test_ser_json(Dbase db, int times = 10000)
        {
            int len_bytes = 0;
            // DateTime.Now ticks are 100 ns each, so dividing by 10 gives microseconds and
            // dividing by times gives the per-run average: 50,000,000 ticks over 10000 runs prints
            // 500us.
            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                string ser = JsonFx.Json.JsonWriter.Serialize(db);
                byte[] sers = System.Text.Encoding.UTF8.GetBytes(ser);
                // Only the size from the final run is printed.
                len_bytes = sers.Length;
            }
            long ticks2 = DateTime.Now.Ticks;
            // The format pads the label to 35 characters and the time to 15, then appends the byte
            // count.
            Console.WriteLine("{0,-35}{1,-15}{2}bytes", "ser.dbase.json:", ((ticks2 - ticks1) / 10f / times) + "us", len_bytes);
        }

        public static void test_ser_fastjson(Dbase db, int times = 10000)
        {
            int len_bytes = 0;
            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                string ser = new JsonTextWriter().Encode(db);
                byte[] sers = System.Text.Encoding.UTF8.GetBytes(ser);
                len_bytes = sers.Length;
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1,-15}{2}bytes", "ser.dbase.fastjson:", ((ticks2 - ticks1) / 10f / times) + "us", len_bytes);
        }

        public static void test_ser_bin_sharestring(Dbase db, int times = 10000)
        {
            // One 128 KiB buffer is reused, and each run wraps it in a new PacketWriter, so the
            // encoded Dbase has to fit in 131072 bytes. The cost of ToArray is part of the timing.
            byte[] buffer = new byte[131072];
            int len_bytes = 0;
            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                PacketWriter packer = new PacketWriter(buffer);
                JsonBinaryWriter writer = new JsonBinaryWriter(packer);
                // Passing true here, versus false in test_ser_bin, is the only difference between
                // the two binary serialization benchmarks.
                writer.Encode(db, true);
                byte[] sers = packer.ToArray();
                len_bytes = sers.Length;
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1,-15}{2}bytes", "ser.dbase.binary.sharestring:", ((ticks2 - ticks1) / 10f / times) + "us", len_bytes);
        }
        public static void test_ser_bin(Dbase db, int times = 10000)
        {
            byte[] buffer = new byte[131072];
            int len_bytes = 0;
            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                PacketWriter packer = new PacketWriter(buffer);
                JsonBinaryWriter writer = new JsonBinaryWriter(packer);
                writer.Encode(db, false);
                byte[] sers = packer.ToArray();
                len_bytes = sers.Length;
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1,-15}{2}bytes", "ser.dbase.binary:", ((ticks2 - ticks1) / 10f / times) + "us", len_bytes);
        }


        public static void test_deser_json(Dbase db, int times = 10000)
        {
            // The text is produced once with Dbase.SaveJson before timing starts. The loop still
            // decodes the bytes back into a string on every run, so UTF-8 decoding is part of the
            // measured cost.
            string ser = Dbase.SaveJson(db);
            byte[] sers = System.Text.Encoding.UTF8.GetBytes(ser);

            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                // Dbase is registered as the default object type before each parse, and
                // Dictionary<string, object> is registered again afterwards; both calls fall
                // inside the timed loop.
                JsonFx.Json.JsonReader.RegisterDefaultObjectType<Dbase>();
                JsonFx.Json.JsonReader.Deserialize(System.Text.Encoding.UTF8.GetString(sers));
                JsonFx.Json.JsonReader.RegisterDefaultObjectType<Dictionary<string, object>>();
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1}", "deser.dbase.json:", ((ticks2 - ticks1) / 10f / times) + "us");
        }

        public static void test_deser_fastjson(Dbase db, int times = 10000)
        {
            string ser = Dbase.SaveJson(db);
            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                // Each run builds a new reader over the same string.
                JsonTextReader reader = new JsonTextReader(ser);
                reader.Decode();
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1}", "deser.dbase.fastjson:", ((ticks2 - ticks1) / 10f / times) + "us");
        }

        public static void test_deser_bin_sharestring(Dbase db, int times = 10000)
        {
            byte[] buffer = new byte[131072];
            PacketWriter packer = new PacketWriter(buffer);
            JsonBinaryWriter writer = new JsonBinaryWriter(packer);
            writer.Encode(db, true);

            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                // The buffer is encoded once before timing starts. Each run's reader spans the
                // whole 131072-byte buffer, not just the encoded length.
                PacketReader reader = new PacketReader(buffer, 0, buffer.Length);
                JsonBinaryReader jreader = new JsonBinaryReader(reader);
                jreader.Decode();
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1}", "deser.dbase.binary.sharestring:", ((ticks2 - ticks1) / 10f / times) + "us");
        }

        public static void test_deser_bin(Dbase db, int times = 10000)
        {
            byte[] buffer = new byte[131072];
            PacketWriter packer = new PacketWriter(buffer);
            JsonBinaryWriter writer = new JsonBinaryWriter(packer);
            writer.Encode(db, false);

            long ticks1 = DateTime.Now.Ticks;
            for (int i = 0; i < times; ++i)
            {
                PacketReader reader = new PacketReader(buffer, 0, buffer.Length);
                JsonBinaryReader jreader = new JsonBinaryReader(reader);
                jreader.Decode();
            }
            long ticks2 = DateTime.Now.Ticks;
            Console.WriteLine("{0,-35}{1}", "deser.dbase.binary:", ((ticks2 - ticks1) / 10f / times) + "us");
        }

        /// <summary>
        /// All serializers run before any deserializer, binary first in each group. Each
        /// deserializer encodes its own input rather than reusing a serializer's output.
        /// </summary>
        public static void Test(Dbase db, int times)
        {
            test_ser_bin(db, times);
            test_ser_bin_sharestring(db, times);
            test_ser_json(db, times);
            test_ser_fastjson(db, times);

            test_deser_bin(db, times);
            test_deser_bin_sharestring(db, times);
            test_deser_json(db, times);
            test_deser_fastjson(db, times);
        }
    }
}
