/*
 * Checks SharedMemory with xUnit. Most tests open named memories through the Open helper, which
 * asserts that Open succeeded and records each memory so that Dispose can close it and delete its
 * ini after the test. The cases cover two connections sharing one name, round trips for each
 * member type in the theory, bit and byte access, raw byte copies, and ini saving and loading with
 * file use. They also cover out-of-range addresses that print and log, and calls that throw.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;
using TORROZO.SharedMemory;

namespace TORROZO.SharedMemory.Tests
{
    public class SharedMemoryTests : IDisposable
    {
        private readonly List<SharedMemory> opened = new List<SharedMemory>();

        /// <summary>
        /// Defaults to 32 bytes without file use, fails the test at once if Open returns false, and
        /// registers the memory for cleanup in Dispose.
        /// </summary>
        private SharedMemory Open(string name, int size = 32, bool fileUse = false)
        {
            SharedMemory memory = new SharedMemory(name, size, fileUse);
            Assert.True(memory.Open());
            opened.Add(memory);
            return memory;
        }

        private static void DeleteIni(SharedMemory memory)
        {
            if (Directory.Exists(memory.FilePath)) Directory.Delete(memory.FilePath);
            File.Delete(memory.FilePath + memory.FileName);
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so only the
        /// memories opened by that test are closed here.
        /// </summary>
        public void Dispose()
        {
            foreach (SharedMemory memory in opened)
            {
                memory.Close();
                DeleteIni(memory);
            }
        }

        [Fact]
        public void Open_creates_the_named_memory_and_a_size_of_zero_fails()
        {
            // The two-argument constructor is used without the helper, so this memory is closed by
            // hand; an INT at 4 fills bytes 4 to 7 of the 8, exactly reaching the end.
            SharedMemory memory = new SharedMemory("TEST_OPEN", 8);
            Assert.True(memory.Open());
            Assert.True(memory.Set_Value(new SharedmemoryAddressInfo(4, MemberTypes.INT), 7));
            memory.Close();

            SharedMemory zero = new SharedMemory("TEST_OPEN_ZERO", 0, true);
            // A size of zero makes Open return false; Close is still called after that, so it must
            // not throw on a memory that failed to open.
            Assert.False(zero.Open());
            zero.Close();
        }

        [Fact]
        public void A_second_memory_of_the_same_name_attaches_to_the_first()
        {
            // A LONG at 8 uses bytes 8 to 15 of the helper's default 32.
            SharedmemoryAddressInfo info = new SharedmemoryAddressInfo(8, MemberTypes.LONG);
            SharedMemory first = Open("TEST_ATTACH");
            SharedMemory second = Open("TEST_ATTACH");
            object value;

            first.Set_Value(info, 123456789012L);
            Assert.True(second.Get_Value(info, out value));
            Assert.Equal(123456789012L, value);

            second.Set_Value(info, -5L);
            first.Get_Value(info, out value);
            Assert.Equal(-5L, value);
        }

        [Theory]
        [InlineData(MemberTypes.BIT, 1, true, true)]
        [InlineData(MemberTypes.BYTE, 1, (byte)200, (byte)200)]
        [InlineData(MemberTypes.SHORT, 2, (short)-1234, (short)-1234)]
        [InlineData(MemberTypes.USHORT, 2, (ushort)65000, (ushort)65000)]
        [InlineData(MemberTypes.INT, 4, -123456, -123456)]
        [InlineData(MemberTypes.UINT, 4, 4000000000u, 4000000000u)]
        [InlineData(MemberTypes.LONG, 8, long.MinValue, long.MinValue)]
        [InlineData(MemberTypes.FLOAT, 4, 1.5f, 1.5f)]
        [InlineData(MemberTypes.DOUBLE, 8, -2.25, -2.25)]
        [InlineData(MemberTypes.CHAR, 8, "ABCDEFGHIJ", "ABCDEFGH")]
        [InlineData(MemberTypes.CHAR, 8, "AB", "AB")]
        public void Set_Value_and_Get_Value_round_trip_every_member_type(MemberTypes type, int length, object written, object expected)
        {
            // The name joins the type and the written value, for example TEST_VALUE_INT_-123456,
            // so the cases do not share bytes.
            SharedMemory memory = Open("TEST_VALUE_" + type + "_" + written);
            // Address 3 is deliberately unaligned, and an 8-char CHAR there reaches byte 10.
            // Assert.Equal on objects needs Get_Value to return the same type as written, such as
            // a byte for BYTE. A 10-char string is cut to the length of 8, and a 2-char one reads
            // back without padding.
            SharedmemoryAddressInfo info = new SharedmemoryAddressInfo(3, type, length);
            object value;

            Assert.True(memory.Set_Value(info, written));
            Assert.True(memory.Get_Value(info, out value));
            Assert.Equal(expected, value);
        }

        [Fact]
        public void The_address_length_type_constructor_describes_a_char()
        {
            SharedMemory memory = Open("TEST_INFO");
            // This overload takes the length before the type, so only 4 of the 7 chars are stored;
            // reading 8 chars at the same address still returns just ABCD.
            SharedmemoryAddressInfo info = new SharedmemoryAddressInfo(16, 4, MemberTypes.CHAR);
            object value;

            Assert.True(memory.Set_Value(info, "ABCDEFG"));
            Assert.True(memory.Get_Value(new SharedmemoryAddressInfo(16, MemberTypes.CHAR, 8), out value));
            Assert.Equal("ABCD", value);
            byte[] bytes;
            // Byte 0 stays zero, which shows the write stayed at its own address.
            memory.Get_SharedMemorybytes(out bytes, 0, 1);
            Assert.Equal(0, bytes[0]);
        }

        [Fact]
        public void Get_Bit_reads_only_the_lowest_bit_of_the_byte()
        {
            SharedMemory memory = Open("TEST_BIT");
            SharedmemoryAddressInfo info = new SharedmemoryAddressInfo(5);
            bool bit;
            byte b;

            Assert.True(memory.Set_Bit(info, true));
            Assert.True(memory.Get_Bit(info, out bit));
            Assert.True(bit);

            // The value 2 is binary 10, so its lowest bit is clear and Get_Bit gives false; 3 is
            // binary 11, so it gives true.
            Assert.True(memory.Set_Byte(info, 2));
            Assert.True(memory.Get_Byte(info, out b));
            Assert.Equal(2, b);
            Assert.False(memory.Get_Bit(info));

            memory.Set_Byte(info, 3);
            Assert.True(memory.Get_Bit(info));
        }

        [Fact]
        public void Get_SharedMemorybytes_copies_the_whole_memory_or_a_range()
        {
            SharedMemory memory = Open("TEST_BYTES", 16);
            memory.Set_Value(new SharedmemoryAddressInfo(2, MemberTypes.CHAR, 3), "xyz");
            byte[] bytes;

            // Without a range the copy is as long as the memory, 16 bytes; with start 3 and count
            // 2 it gets y and z, because xyz was written at bytes 2 to 4.
            Assert.True(memory.Get_SharedMemorybytes(out bytes));
            Assert.Equal(16, bytes.Length);
            Assert.Equal((byte)'x', bytes[2]);

            Assert.True(memory.Get_SharedMemorybytes(out bytes, 3, 2));
            Assert.Equal(new byte[] { (byte)'y', (byte)'z' }, bytes);
        }

        [Fact]
        public void File_Use_writes_the_bytes_on_Close_and_loads_them_on_the_next_Open()
        {
            SharedMemory memory = new SharedMemory("TEST_FILE", 4, true);
            // The ini is removed first so that bytes left by an earlier run cannot change the
            // expected zeros; after Open, the file holds one index=value line per byte.
            DeleteIni(memory);
            Assert.True(memory.Open());
            string ini = memory.FilePath + memory.FileName;
            Assert.Equal(new[] { "0=0", "1=0", "2=0", "3=0" }, File.ReadAllLines(ini));

            memory.Set_Byte(new SharedmemoryAddressInfo(1), 42);
            memory.Close();
            // A second Close must leave the saved file as it was.
            memory.Close();
            Assert.Equal(new[] { "0=0", "1=42", "2=0", "3=0" }, File.ReadAllLines(ini));

            byte[] bytes;
            // The new memory goes through the helper, so Dispose deletes the ini afterwards.
            Open("TEST_FILE", 4, true).Get_SharedMemorybytes(out bytes);
            Assert.Equal(new byte[] { 0, 42, 0, 0 }, bytes);
        }

        [Theory]
        [InlineData("0=5\n1=6\n2=x\n3=8\n")]
        [InlineData("0=5\n1=6\n3=8\n")]
        [InlineData("0=5\n1=6\nnone\n3=8\n")]
        public void Loading_the_ini_stops_at_a_line_that_does_not_parse_or_is_out_of_order(string content)
        {
            // This memory is never opened and only supplies the ini path, which is written before
            // the helper opens a memory of the same name.
            SharedMemory memory = new SharedMemory("TEST_LOAD", 4, true);
            Directory.CreateDirectory(memory.FilePath);
            File.WriteAllText(memory.FilePath + memory.FileName, content);
            byte[] bytes;

            Open("TEST_LOAD", 4, true).Get_SharedMemorybytes(out bytes);
            Assert.Equal(new byte[] { 5, 6, 0, 0 }, bytes);
        }

        /// <summary>
        /// Redirects the console while the call runs and restores it in finally, even if the
        /// assertion fails. It returns the first printed line, and Trim drops the carriage return
        /// of a CRLF ending.
        /// </summary>
        private static string Printed(Func<bool> call)
        {
            StringWriter console = new StringWriter();
            TextWriter original = Console.Out;
            Console.SetOut(console);
            try
            {
                Assert.False(call());
            }
            finally
            {
                Console.SetOut(original);
            }
            return console.ToString().Split('\n')[0].Trim();
        }

        [Fact]
        public void An_address_outside_the_memory_returns_false_prints_and_logs()
        {
            SharedMemory memory = Open("TEST_RANGE", 8);
            object value;
            string[] printed =
            {
                Printed(() => memory.Get_Value(new SharedmemoryAddressInfo(8190, MemberTypes.DOUBLE), out value)),
                Printed(() => memory.Set_Value(new SharedmemoryAddressInfo(8192, MemberTypes.INT), 1)),
                Printed(() => memory.Get_Bit(new SharedmemoryAddressInfo(-1))),
            };

            // Path.Combine returns the rooted second path unchanged, so the base directory has no
            // effect; the log file name carries today's date.
            string log = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory,
                @"D:\Logger\SharedMemory\Exception\SharedMemory_Exception_" + DateTime.Now.ToString("yyyyMMdd") + ".log"));
            foreach (string message in printed)
            {
                Assert.NotEqual("", message);
                Assert.Contains(message, log);
            }
        }

        [Fact]
        public void A_get_before_Open_or_a_value_of_the_wrong_type_throws()
        {
            SharedMemory closed = new SharedMemory("TEST_CLOSED", 8);
            object value;
            Assert.ThrowsAny<Exception>(() => closed.Get_Value(new SharedmemoryAddressInfo(0, MemberTypes.INT), out value));

            SharedMemory memory = Open("TEST_TYPE", 8);
            Assert.Throws<InvalidCastException>(() => memory.Set_Value(new SharedmemoryAddressInfo(0, MemberTypes.INT), "1"));
        }
    }
}
