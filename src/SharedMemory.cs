/*
 * Wraps a named memory-mapped region that several processes can share, and reads or writes typed
 * values in it by byte offset. A SharedmemoryAddressInfo carries the offset, the MemberTypes kind
 * and, for strings, a byte length; Get_Value and Set_Value dispatch on that kind to typed
 * accessors that all go through one MemoryMappedViewAccessor. Open must run before any access: it
 * attaches to an existing mapping or creates one, and when file persistence is on it seeds a newly
 * created mapping from an index=value text file that Close writes back before releasing the
 * mapping. Failures are logged to a rolling log4net file and the console and reported as false,
 * except when no mapping is open, where they are rethrown.
 */
using System;
using System.Text;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Diagnostics;
using System.Collections.Concurrent;

using log4net;
using log4net.Appender;
using log4net.Repository.Hierarchy;
using log4net.Layout;

namespace  TORROZO.SharedMemory
{
    /// <summary>
    /// Value kinds a SharedmemoryAddressInfo can describe. The read width comes from the kind: BIT
    /// and BYTE take 1 byte, SHORT and USHORT 2, INT, UINT and FLOAT 4, LONG and DOUBLE 8. CHAR
    /// stands for a fixed-length ASCII string whose byte count is taken from Length, not a single
    /// character.
    /// </summary>
    public enum MemberTypes
    {
        BIT,
        BYTE,
        SHORT,
        USHORT,
        INT,
        UINT,
        LONG,
        FLOAT,
        DOUBLE,
        CHAR,
    }

    /// <summary>
    /// Immutable descriptor of one value's place in the shared region: byte offset, kind and byte
    /// length.
    /// </summary>
    public class SharedmemoryAddressInfo
    {
        public readonly MemberTypes Membertype; 
        public readonly int Address;            
        /// <summary>
        /// Only the CHAR path reads this; every other kind takes its width from the type.
        /// </summary>
        public readonly int Length;              

        /// <summary>
        /// The defaults describe a single BIT at the given offset, so new
        /// SharedmemoryAddressInfo(10) means one flag byte at offset 10.
        /// </summary>
        public SharedmemoryAddressInfo(int Address, MemberTypes Membertype = MemberTypes.BIT, int Length = 1)
        {
            this.Address = Address;
            this.Membertype = Membertype;
            this.Length = Length;
        }

        /// <summary>
        /// Same descriptor with the length placed before the kind, e.g. (100, 16, MemberTypes.CHAR)
        /// for a 16-byte string at offset 100; it forwards to the first constructor with the
        /// arguments reordered.
        /// </summary>
        public SharedmemoryAddressInfo(int Address, int Length, MemberTypes Membertype) : this(Address, Membertype, Length)
        {
        }

        public override string ToString()
        {
            // Formats as address, length, kind, e.g. "100, 16, CHAR".
            return string.Format("{0}, {1}, {2}", Address, Length, Membertype);
        }
    }

    /// <summary>
    /// Owns one mapping and its view for the span between Open and Close. No locking is done here;
    /// each read or write is a single accessor call.
    /// </summary>
    public class SharedMemory
    {
        #region Logger 생성

        /// <summary>
        /// Starts as the plain named logger so logging works even before Create_Logger attaches the
        /// file appender; Create_Logger reassigns it afterwards.
        /// </summary>
        private ILog ExceptionLog = LogManager.GetLogger("SharedMemory_Exception");

        /// <summary>
        /// DebugLog 생성
        /// </summary>
        private void Create_Logger()
        {
            // Configures the appender in code on the default repository. Setting Configured marks
            // the repository as configured, so log4net emits events without an XML configuration.
            Hierarchy _Hierarchy = (log4net.Repository.Hierarchy.Hierarchy)LogManager.GetRepository();
            _Hierarchy.Configured = true;
            // Every constructor call runs this method. The early return, taken when the appender
            // is found by name, keeps a second instance from attaching a duplicate appender that
            // would write each line twice.
            if (((Logger)_Hierarchy.GetLogger("SharedMemory_Exception")).GetAppender("SharedMemory_ExceptionRollingFile") != null) return;

            RollingFileAppender _pAppender = new RollingFileAppender();

            #region RollingFileAppender Exception

            _pAppender.Name = "SharedMemory_ExceptionRollingFile";
            // MinimalLock holds the log file only while writing, so several processes using this
            // class can log to the same file.
            _pAppender.LockingModel = new FileAppender.MinimalLock();
            _pAppender.File = @"D:\Logger\SharedMemory\Exception\SharedMemory_Exception.log";
            _pAppender.AppendToFile = true;
            // Composite rolling splits by day and by size. The date pattern is inserted into the
            // file name, kept before the .log extension by PreserveLogFileNameExtension, and up to
            // 10 size-based backups of 100 MB are kept.
            _pAppender.DatePattern = "_yyyyMMdd";
            _pAppender.RollingStyle = RollingFileAppender.RollingMode.Composite;
            _pAppender.MaxSizeRollBackups = 10;
            _pAppender.MaximumFileSize = "100MB";
            _pAppender.StaticLogFileName = false;
            _pAppender.Encoding = Encoding.UTF8;
            _pAppender.PreserveLogFileNameExtension = true;

            // Each line carries a millisecond timestamp, the caller location (%l) and the message.
            PatternLayout _PatternLayout = new PatternLayout(@"%d{yyyy/MM/dd HH:mm:ss.fff} %l %m%n");
            // Options must be activated on both the layout and the appender before use, or log4net
            // does not apply the settings just assigned.
            _PatternLayout.ActivateOptions();

            _pAppender.Layout = _PatternLayout;
            _pAppender.ActivateOptions();

            #endregion

            _Hierarchy.GetLogger("SharedMemory_Exception");

            log4net.ILog _pRFileLog = log4net.LogManager.GetLogger("SharedMemory_Exception");

            log4net.Repository.Hierarchy.Logger _pLogger = (log4net.Repository.Hierarchy.Logger)_pRFileLog.Logger;
            // Debug level lets the ExceptionLog.Debug calls used by every handler below reach the
            // file.
            _pLogger.Level = log4net.Core.Level.Debug;
            _pLogger.AddAppender(_pAppender);

            ExceptionLog = LogManager.GetLogger("SharedMemory_Exception");
        }
        #endregion


        /// <summary>
        /// When true, the mapping's bytes are loaded from and saved to the text file built from
        /// FilePath and FileName.
        /// </summary>
        public bool File_Use { get; private set; }
        public string FilePath { get; private set; }
        public string FileName { get; private set; }


        /// <summary>
        /// Both stay null until Open and return to null after Close. The exception handlers test
        /// _file for null to decide whether to rethrow instead of returning false.
        /// </summary>
        MemoryMappedFile _file = null;
        MemoryMappedViewAccessor _accessor = null;

        public string Memoryname { get; private set; }
        public int Memorysize { get; private set; }

        /// <summary>
        /// Only records settings and sets up logging; no mapping exists until Open is called.
        /// Memorysize is the byte size used when creating the mapping and the span that is read or
        /// saved as a whole.
        /// </summary>
        public SharedMemory(string Memoryname, int Memorysize, bool _File_Use = false)
        {
            Create_Logger();

            this.Memoryname = Memoryname;
            this.Memorysize = Memorysize;

            this.File_Use = _File_Use;
            // The persistence folder and file name both derive from Memoryname, so instances with
            // the same name share one backing file.
            this.FilePath = string.Format(@"C:\{0}\Config\", Memoryname);
            this.FileName = string.Format("{0}_Memory.ini", Memoryname);
        }

        /// <summary>
        /// 프로세스 간 메모리 맵 파일에 연결합니다.
        /// 기존의 프로세스 맵 파일이 있다면 연결만 하고 없다면 새로 생성하여 연결합니다.
        /// </summary>
        public bool Open()
        {
            // The outer try catches failures on the create path, in the mapping creation or the
            // file load, then logs them and returns false.
            try
            {
                //기존의 프로세스 맵 파일이 있다면 연결만 하고
                //없다면 새로 생성하여 연결합니다.
                #region open
                try
                {
                    #region Exist file
                    //메모리맵 파일 열기  
                    _file = MemoryMappedFile.OpenExisting(Memoryname);
                    // When another process already holds the mapping, the view spans that existing
                    // mapping and Memorysize is not used. The backing file is not loaded here
                    // either, so the live contents left by the other process stay as they are.
                    _accessor = _file.CreateViewAccessor();
                    return true; 
                    #endregion
                }
                catch (Exception)
                {
                    #region None Exist file
                    //새로 생성  
                    _file = MemoryMappedFile.CreateOrOpen(Memoryname, Memorysize);
                    // Reached whenever OpenExisting throws for any reason, typically because no
                    // mapping by this name exists yet; CreateOrOpen then provides one sized to
                    // Memorysize bytes.
                    _accessor = _file.CreateViewAccessor(); 
                    // Seeding happens only on this path, so the file fills the region once, when
                    // this process is the first to map it.
                    Get_Shared_memory_values_from_File();
                    return true;
                    #endregion
                } 
                #endregion
            }
            #region Exception handler
            catch (Exception e)
            {
                // Only the message is logged, not the stack trace.
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);
                return false;
            } 
            #endregion
        }

        /// <summary>
        /// 생성한 프로세스 간 메모리 맵 파일을 닫습니다.
        /// </summary>
        public void Close()
        {
            try
            {
                // The region is saved before disposal, because this process can no longer read it
                // once the view is released. A null accessor means Open never succeeded, so there
                // is nothing to save.
                if (_accessor != null) Set_File_from_Shared_memory_values();
            }
            finally
            {
                // The finally block releases the mapping even if saving throws. Nulling both
                // fields puts the instance back in the not-open state, in which later accesses
                // rethrow.
                if (_file != null)
                {
                    _file.Dispose();
                    _file = null;
                }

                if (_accessor != null)
                {
                    _accessor.Dispose();
                    _accessor = null;
                }
            }
        } 

        /// <summary>
        /// 공유메모리 값을 파일으로 부터 가져 옵니다.
        /// </summary>
        private void Get_Shared_memory_values_from_File()
        {
            // With persistence off, the new region keeps its initial contents.
            if (File_Use)
            {
                #region Make Directory
                if (!Directory.Exists(FilePath))
                {
                    // The directory is created first so that both the template write and later
                    // saves have a place to go.
                    Directory.CreateDirectory(FilePath);
                }
                #endregion

                // The buffer starts as all zeros, so any index the file does not supply stays
                // zero.
                byte[] data = new byte[Memorysize];

                #region file read or write
                // When the file is missing, a template of Memorysize lines "0=0", "1=0", ... is
                // written and the region is left untouched.
                if (!File.Exists(FilePath + FileName))
                {
                    #region file write
                    using (StreamWriter streamWriter = new StreamWriter(FilePath + FileName))
                    {
                        for (int i = 0; i < data.Length; i++)
                        {
                            streamWriter.WriteLine(string.Format("{0}={1}", i, data[i]));
                        }
                        streamWriter.Close();
                    }
                    #endregion
                }
                else
                {
                    #region file read
                    // Reading keeps only the leading run of well-formed lines whose index equals
                    // their position. The first gap, malformed line, value above 255 or early end
                    // of file stops it.
                    int index_temp = 0;
                    byte data_temp = 0x00;

                    using (StreamReader streamReader = new StreamReader(FilePath + FileName))
                    {
                        // Example: lines "0=5", "1=7", "3=9" load data[0]=5 and data[1]=7. The
                        // third line has index 3 where 2 is expected, so reading stops and data[2]
                        // onward stay 0. Lines past Memorysize are never read.
                        for (int i = 0; i < data.Length; i++)
                        {
                            string temp = streamReader.ReadLine();

                            if (temp == null) break;

                            string[] temps = temp.Split(new char[] { '=' });

                            if (temps.Length == 2)
                            {
                                if (int.TryParse(temps[0], out index_temp) && byte.TryParse(temps[1], out data_temp))
                                {
                                    if (i == index_temp) data[i] = data_temp;
                                    else break;
                                }
                                else break;
                            }
                            else break;
                        }
                    }

                    #endregion

                    // The whole buffer, including zero-filled gaps, overwrites the region from
                    // offset 0.
                    _accessor.WriteArray(0, data, 0, Memorysize);
                }
                #endregion
            }
        }
        /// <summary>
        /// 공유메모리의 값을 파일으로 저장 합니다.
        /// </summary>
        private void Set_File_from_Shared_memory_values()
        {
            // Writes the region's current bytes in the same index=value format that
            // Get_Shared_memory_values_from_File reads, one line per byte, so a saved file reloads
            // byte for byte.
            if (File_Use)
            {
                #region Make Directory
                if (!Directory.Exists(FilePath))
                {
                    Directory.CreateDirectory(FilePath);
                }
                #endregion

                byte[] value = new byte[Memorysize];
                // Copies Memorysize bytes from offset 0 in one call before writing, so the file
                // reflects that single copy rather than bytes read one at a time while the file is
                // written.
                _accessor.ReadArray(0, value, 0, value.Length);

                // Opening a StreamWriter on a path replaces any earlier content of the file.
                using (StreamWriter streamWriter = new StreamWriter(FilePath + FileName))
                {
                    for (int i = 0; i < value.Length; i++)
                    {
                        streamWriter.WriteLine(string.Format("{0}={1}", i, value[i]));
                    }
                }
            }
        }


        #region bit
        /// <summary>
        /// byte 값의 최하위 bit값을 가져옵니다.
        /// </summary>
        /// <param name="value">검사할 byte 값</param>
        /// <returns>bit 값</returns>
        private bool Getbitfrombyte(byte value)
        {
            // Only the lowest bit counts: 0x01 and 0x03 read as true, 0x02 as false.
            return (value & 0x01) == 0x01;
        }
        #endregion


        #region Node
        /// <summary>
        /// _Memorysize 만큼 공유메모리 값을 copy 해서 가져옵니다.
        /// </summary> 
        public bool Get_SharedMemorybytes(out byte[] value)
        {
            // Returns a new array copied from the first Memorysize bytes, so callers can change it
            // without touching shared memory.
            try
            {
                byte[] buffer = new byte[Memorysize];
                _accessor.ReadArray(0, buffer, 0, Memorysize);

                value = buffer;
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = null;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                // A null _file means Open has not succeeded or Close has run. In that state
                // _accessor is null too, and the failure is rethrown instead of being reported as
                // false. With a mapping open, errors such as reading past the view return false;
                // the handlers below follow the same rule.
                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 시작주소에서 지정된 길이만큼 공유메모리 값을 copy 해서 가져옵니다.
        /// </summary> 
        public bool Get_SharedMemorybytes(out byte[] value, int start, int length)
        {
            try
            {
                // The copy covers start through start + length - 1; e.g. start 8 and length 4 read
                // bytes 8 to 11.
                byte[] buffer = new byte[length];
                _accessor.ReadArray(start, buffer, 0, length);

                value = buffer;
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = null;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }

        #region Common get/set
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        public bool Get_Bit(SharedmemoryAddressInfo info, out bool value)
        {
            try
            {
                // Reads the whole byte at Address and keeps only its lowest bit.
                value = Getbitfrombyte(_accessor.ReadByte(info.Address));
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = false;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        public bool Get_Bit(SharedmemoryAddressInfo info)
        {
            try
            {
                // Unlike the overload above, this one never rethrows. Failures come back as false,
                // which cannot be told apart from a cleared bit.
                return Getbitfrombyte(_accessor.ReadByte(info.Address));
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        public bool Set_Bit(SharedmemoryAddressInfo info, bool value)
        {
            try
            {
                // Writes a whole byte, 1 for true and 0 for false, so any other bits at that
                // address are overwritten; Get_Bit then reads the low bit.
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion

        #region Specialization get/set
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        public bool Get_Byte(SharedmemoryAddressInfo info, out byte value)
        {
            try
            {
                // Length is ignored; exactly one byte is read.
                value = _accessor.ReadByte(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        public bool Set_Byte(SharedmemoryAddressInfo info, byte value)
        {
            try
            {
                // Writes one whole byte, the same byte a BIT entry at this address uses.
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region object 
        /// <summary>
        /// Reads the value described by info and boxes it as the matching type: bool, byte, short,
        /// ushort, int, uint, long, float, double, or string for CHAR. Callers must unbox to that
        /// exact type.
        /// </summary>
        public bool Get_Value(SharedmemoryAddressInfo info, out object value)
        {
            try
            {
                // Each case calls the typed getter. When that getter reports false, the break
                // reaches the null-and-false result after the switch.
                switch (info.Membertype)
                {
                    case MemberTypes.BIT:
                        {
                            bool _val;
                            if (Get_Bit(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.BYTE:
                        {
                            byte _val;
                            if (Get_Byte(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.USHORT:
                        {
                            ushort _val;
                            if (Get_Ushort(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;

                    case MemberTypes.SHORT:
                        {
                            short _val;
                            if (Get_Short(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.INT:
                        {
                            int _val;
                            if (Get_Int(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.UINT:
                        {
                            uint _val;
                            if (Get_Uint(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.LONG:
                        {
                            long _val;
                            if (Get_Long(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.FLOAT:
                        {
                            float _val;
                            if (Get_Float(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.DOUBLE:
                        {
                            double _val;
                            if (Get_Double(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    case MemberTypes.CHAR:
                        {
                            string _val;
                            if (Get_Char(info, out _val))
                            {
                                value = _val;
                                return true;
                            }
                        }
                        break;
                    // Reached only for a numeric value outside the declared enum members.
                    default:
                        {
                            value = null;
                            return false;
                        }
                }
                value = null;
                return false;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = null;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                // The typed getters already log and rethrow when no mapping is open, so such a
                // failure is logged twice before it reaches the caller.
                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// The casts below are unboxing conversions and need the boxed type to match exactly: a
        /// boxed int passed for a SHORT entry throws InvalidCastException instead of converting.
        /// </summary>
        public bool Set_Value(SharedmemoryAddressInfo info, object value)
        {
            try
            {
                switch (info.Membertype)
                {
                    case MemberTypes.BIT:
                        // The typed setters return false on write errors while a mapping is open,
                        // and that result is passed through unchanged.
                        return Set_Bit(info, (bool)value);
                    case MemberTypes.BYTE:
                        return Set_Byte(info, (byte)value);
                    case MemberTypes.SHORT:
                        return Set_Short(info, (short)value);
                    case MemberTypes.USHORT:
                        return Set_Ushort(info, (ushort)value);
                    case MemberTypes.INT:
                        return Set_Int(info, (int)value);
                    case MemberTypes.UINT:
                        return Set_Uint(info, (uint)value);
                    case MemberTypes.LONG:
                        return Set_Long(info, (long)value);
                    case MemberTypes.FLOAT:
                        return Set_Float(info, (float)value);
                    case MemberTypes.DOUBLE:
                        return Set_Double(info, (double)value);
                    case MemberTypes.CHAR:
                        return Set_Char(info, (string)value);
                    default:
                        // Unknown kinds write nothing.
                        return false;
                }
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                // Unlike the getters, this handler always rethrows, so a value of the wrong type,
                // or null for a non-string kind, reaches the caller as an exception.
                throw e;
            }
            #endregion
        }
        #endregion
        #region short
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Short(SharedmemoryAddressInfo info, out short value)
        {
            try
            {
                // Reads two bytes from Address in the machine's byte order; Length is not
                // consulted.
                value = _accessor.ReadInt16(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Short(SharedmemoryAddressInfo info, short value)
        {
            try
            {
                // The static type of value picks the accessor overload, and with it the width
                // written, here two bytes.
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region ushort
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Ushort(SharedmemoryAddressInfo info, out ushort value)
        {
            try
            {
                // Reads the same two bytes Get_Short would, taken as unsigned: 0xFFFF is 65535
                // here and -1 there.
                value = _accessor.ReadUInt16(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Ushort(SharedmemoryAddressInfo info, ushort value)
        {
            try
            {
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region int
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Int(SharedmemoryAddressInfo info, out int value)
        {
            try
            {
                // Four bytes: a value at Address also occupies Address+1 to Address+3, so
                // neighboring entries must leave that gap.
                value = _accessor.ReadInt32(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Int(SharedmemoryAddressInfo info, int value)
        {
            try
            {
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region uint
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Uint(SharedmemoryAddressInfo info, out uint value)
        {
            try
            {
                // The same four bytes as Get_Int, read as unsigned.
                value = _accessor.ReadUInt32(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Uint(SharedmemoryAddressInfo info, uint value)
        {
            try
            {
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region long
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Long(SharedmemoryAddressInfo info, out long value)
        {
            try
            {
                // Eight bytes, Address through Address+7.
                value = _accessor.ReadInt64(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Long(SharedmemoryAddressInfo info, long value)
        {
            try
            {
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region float
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Float(SharedmemoryAddressInfo info, out float value)
        {
            try
            {
                // Four bytes read as an IEEE single-precision value.
                value = _accessor.ReadSingle(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Float(SharedmemoryAddressInfo info, float value)
        {
            try
            {
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region double
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리 값을 가져옵니다.
        /// </summary>       
        private bool Get_Double(SharedmemoryAddressInfo info, out double value)
        {
            try
            {
                // Eight bytes read as an IEEE double-precision value.
                value = _accessor.ReadDouble(info.Address);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = 0;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 길이의 공유메모리에 값을 설정합니다.
        /// </summary>       
        private bool Set_Double(SharedmemoryAddressInfo info, double value)
        {
            try
            {
                _accessor.Write(info.Address, value);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #region char
        /// <summary>
        ///  해당 주소에서 지정된 크기만큼 문자열을 가져옵니다.
        /// </summary>
        /// <param name="info">읽기 시작 주소와 크기</param>
        /// <param name="value">가져온 문자열</param>
        /// <returns>성공여부</returns>
        private bool Get_Char(SharedmemoryAddressInfo info, out string value)
        {
            try
            {
                // Reads exactly Length bytes, whatever text they hold.
                byte[] _value = new byte[info.Length];
                _accessor.ReadArray(info.Address, _value, 0, info.Length);

                // ASCII decoding turns any byte above 127 into '?', and Trim('\0') drops zero
                // padding at both ends, so bytes 00 41 42 00 00 come back as "AB".
                value = Encoding.ASCII.GetString(_value).Trim('\0');
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                value = string.Empty;
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        /// <summary>
        /// 해당 주소에서 지정된 크기만큼 문자열을 설정합니다.
        /// </summary>
        /// <param name="info">쓰기 시작 주소와 크기</param>
        /// <param name="value">설정할 문자열</param>
        /// <returns>성공여부</returns>
        private bool Set_Char(SharedmemoryAddressInfo info, string value)
        {
            try
            {
                // The zero-filled buffer has exactly Length bytes. Shorter strings are padded with
                // zeros, which clears what is left of a longer earlier value.
                byte[] _value = new byte[info.Length];

                // Characters outside ASCII are encoded as '?'. A null string makes this throw, and
                // the handler below catches it.
                byte[] arr = Encoding.ASCII.GetBytes(value);
                // Longer text is cut to Length: with Length 5, "ABCDEFG" stores "ABCDE", and "AB"
                // stores 41 42 00 00 00.
                int numBytesToCopy = _value.Length < arr.Length ? _value.Length : arr.Length;

                Array.Copy(arr, 0, _value, 0, numBytesToCopy);
                // All Length bytes are always written, padding included.
                _accessor.WriteArray(info.Address, _value, 0, _value.Length);
                return true;
            }
            #region Exception handler
            catch (Exception e)
            {
                ExceptionLog.Debug(e.Message);
                Console.WriteLine(e.Message);

                if (_file == null) throw e;
                return false;
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
