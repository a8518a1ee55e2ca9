/*
 * Opens a 64-byte memory with file use on, reads the INT counter at address 0, writes it plus one
 * along with a text and a ratio, then reads all three back through a second connection of the same
 * name. The tests expect file use to load the bytes from an ini on Open and save them on Close, so
 * the counter grows by one each run.
 */
using System;
using TORROZO.SharedMemory;

namespace TORROZO.SharedMemory.Example
{
    /// <summary>
    /// 공유메모리 사용 예제: INT 카운터를 ini 파일로 보존하고 두 번째 연결로 값을 읽습니다.
    /// </summary>
    class Program
    {
        static int Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : "EXAMPLE";
            string text = args.Length > 1 ? args[1] : "Hello, memory";

            SharedmemoryAddressInfo counter = new SharedmemoryAddressInfo(0, MemberTypes.INT);
            // The text takes bytes 4 to 19, so a longer text is cut to 16 chars, and the DOUBLE
            // starts right after it at 20.
            SharedmemoryAddressInfo message = new SharedmemoryAddressInfo(4, 16, MemberTypes.CHAR);
            SharedmemoryAddressInfo ratio = new SharedmemoryAddressInfo(20, MemberTypes.DOUBLE);

            SharedMemory first = new SharedMemory(name, 64, true);
            if (!first.Open()) return 1;

            object value;
            first.Get_Value(counter, out value);
            int count = (int)value;
            Console.WriteLine("INT at 0 from the ini: {0}", count);

            first.Set_Value(counter, count + 1);
            first.Set_Value(message, text);
            // Dividing by 4.0 gives a double, which the DOUBLE member needs; on a first run this
            // is 1 / 4.0 = 0.25.
            first.Set_Value(ratio, (count + 1) / 4.0);

            SharedMemory second = new SharedMemory(name, 64, true);
            if (!second.Open()) return 1;

            foreach (SharedmemoryAddressInfo info in new[] { counter, message, ratio })
            {
                second.Get_Value(info, out value);
                Console.WriteLine("second reads {0} at {1}: {2}", info.Membertype, info.Address, value);
            }

            second.Close();
            first.Close();
            return 0;
        }
    }
}
