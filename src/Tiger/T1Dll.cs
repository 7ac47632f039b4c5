/*
 * Wraps the native T1IF.dll library in static methods, and for most data transfers can read and
 * write fixed-name files in the current working directory instead. _UseFiles decides which path a
 * call takes. It is set by Init or InitWithCallback and read again on every call, so those should
 * run before anything else. Read wrappers fill a fixed-size scratch buffer and return a copy
 * trimmed to the reported count, or null on failure. Write and command wrappers return 1 on
 * success, or -1 (0 for DatalogDelete) when the call fails. Hello, Read, Write, DirectoryRead, the
 * format, restart, disk-check and error-log calls, and AllowFactoryCalibration always go to the
 * DLL, whatever the mode.
 */
using System;
using System.Runtime.InteropServices;
using System.IO;
using System.Windows.Forms;

namespace Tiger
{
    /// <summary>
    /// Every member is static, so the mode flag and the shared buffers are process-wide, and any
    /// two callers of DirectoryRead see the same array.
    /// </summary>
    public class T1Dll
    {
        /// <summary>
        /// Checked at the start of each mode-aware wrapper rather than cached, so changing it takes
        /// effect on the next call; in file mode those wrappers never load or touch the DLL.
        /// </summary>
        public static bool _UseFiles = false;

        /// <summary>
        /// The runtime binds these imports lazily on first call, so a missing T1IF.dll shows up as
        /// DllNotFoundException at that call rather than at startup; that is why nearly every
        /// wrapper catches it.
        /// </summary>
        [DllImport("T1IF.dll")]
        static extern int HelloWorld(String strMsg);

        [DllImport("T1IF.dll")]
        private static extern int T1_Init(String logFileName);

        /// <summary>
        /// The four delegates are marshalled as unmanaged function pointers that the native side
        /// can call later. The caller must keep the delegate instances referenced for as long as
        /// they may be invoked, because the marshaller does not keep them alive.
        /// </summary>
        [DllImport("T1IF.dll")]
        private static extern int T1_InitWithCallback(String logFileName, LogCommandDelegate pfnLogCommand, LogAppendDelegate pfnLogAppend, StatusDelegate pfnStatus, ProgressDelegate pfnProgress);

        [DllImport("T1IF.dll")]
        private static extern int T1_Connect();

        [DllImport("T1IF.dll")]
        private static extern int T1_Disconnect();

        [DllImport("T1IF.dll")]
        private static extern int T1_Write(ref String buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_Read(ref String buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_Ping();

        [DllImport("T1IF.dll")]
        private static extern int T1_Flush();

        /// <summary>
        /// Read-style imports take a caller-owned buffer and its capacity, and return the number of
        /// bytes filled. The wrappers treat any negative return as failure and return null.
        /// </summary>
        [DllImport("T1IF.dll")]
        private static extern int T1_FileRead(String fname, byte[] buf, int nbytes);

        /// <summary>
        /// Write-style imports take the data and the number of bytes to send from its start. The
        /// wrappers map any non-negative return to 1 and anything else to -1.
        /// </summary>
        [DllImport("T1IF.dll")]
        private static extern int T1_FileWrite(String fname, byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_StatusRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_DatalogRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_DatalogDelete();

        [DllImport("T1IF.dll")]
        private static extern int T1_ConfigRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_ConfigWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_GasTableRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_GasTableWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_CalFactRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_CalFactWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_CalUserRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_CalUserWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_LogoRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_LogoWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_FirmwareRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_FirmwareWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_FeatureRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_FeatureWrite(byte[] data, int maxbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_FirmwareUpdate(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_DirectoryRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_LowLevelFormat();

        [DllImport("T1IF.dll")]
        private static extern int T1_HighLevelFormat();

        [DllImport("T1IF.dll")]
        private static extern int T1_Restart();

        [DllImport("T1IF.dll")]
        private static extern int T1_CheckDisk();

        [DllImport("T1IF.dll")]
        private static extern int T1_ErrorlogRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_ErrorlogDelete();

        [DllImport("T1IF.dll")]
        private static extern int T1_AllowFactoryCalibration();

        [DllImport("T1IF.dll")]
        private static extern int T1_FlowRead(byte[] buf, int nbytes);

        [DllImport("T1IF.dll")]
        private static extern int T1_FlowWrite(byte[] data, int maxbytes);

        /// <summary>
        /// Generic command entry point: a command code, an optional outgoing payload with its size,
        /// and a receive buffer with its capacity; sizes are unsigned here, unlike the int sizes of
        /// the dedicated imports.
        /// </summary>
        [DllImport("T1IF.dll")]
        private static extern int T1_ReadCommand(uint cmd, byte[] sendbuf, uint sendbufsz, byte[] readbuf, uint readbufsz);

        [DllImport("T1IF.dll")]
        private static extern int T1_WriteCommand(uint cmd, byte[] sendbuf, uint sendbufsz);

        /// <summary>
        /// Allocated once and handed straight back by DirectoryRead, so every caller holds a
        /// reference to the same 4000 bytes and each later DirectoryRead overwrites what earlier
        /// callers received.
        /// </summary>
        private static byte[] _DirectoryData = new byte[4000];
        private static byte[] _ReadBuf = new byte[65536];
        /// <summary>
        /// Replaced by a fresh 1024-byte array on every ErrorlogRead, so an array returned earlier
        /// is not overwritten by a later read.
        /// </summary>
        private static byte[] _ErrorlogData;

        [DllImport("T1IF.dll")]
        private static extern int T1_FileDelete(String fname);

        /// <summary>
        /// All four callback types use the cdecl convention, and their string parameters arrive as
        /// ANSI null-terminated char pointers that the marshaller converts to managed strings
        /// before the handler runs. Each handler returns an Int32 back to native code.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 LogAppendDelegate([MarshalAs(UnmanagedType.LPStr)] string msg);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 LogCommandDelegate([MarshalAs(UnmanagedType.LPStr)] string msg);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 ProgressDelegate(Int32 total, Int32 sofar);
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        public delegate Int32 StatusDelegate([MarshalAs(UnmanagedType.LPStr)] string msg, Int32 code);

        /// <summary>
        /// Command code that StatusRead passes to T1_ReadCommand, with no outgoing payload.
        /// </summary>
        const uint T1_CMD_STATUS_READ = 3;

        /// <summary>
        /// This is a simple call to test the T1IF.dll
        /// </summary>
        public static void Hello()
        {
            // A missing DLL is ignored silently, while a DLL that lacks the export is reported on
            // the console; any other exception type propagates to the caller.
            try
            {
                HelloWorld("This is called from a C# app!");
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
        }
        /// <summary>
        /// Sets the mode before the native init, and calls T1_Init even when useFiles is true, so
        /// the DLL must be loadable in file mode as well. The call has no try/catch, so a missing
        /// DLL or export raises an exception to the caller here instead of being absorbed as in the
        /// other wrappers.
        /// </summary>
        public static void Init(String logFileName, bool useFiles)
        {
            _UseFiles = useFiles ;
            T1_Init(logFileName);
        }

        /// <summary>
        /// Same order and exception behaviour as Init, and additionally registers the callbacks.
        /// The delegates passed in have to stay referenced by the caller after this returns, since
        /// the native side keeps only the raw function pointers.
        /// </summary>
        public static void InitWithCallback(String logFileName, bool useFiles, T1Dll.LogCommandDelegate pfnLogCommand, T1Dll.LogAppendDelegate pfnLogAppend, T1Dll.StatusDelegate pfnStatus, T1Dll.ProgressDelegate pfnProgress)
        {
            _UseFiles = useFiles;
            T1_InitWithCallback(logFileName, pfnLogCommand, pfnLogAppend, pfnStatus, pfnProgress);
        }

        /// <summary>
        /// In file mode this reports 1 without touching the DLL. Otherwise the native result is
        /// returned unchanged. The initial -1 is what comes back when the DLL or the export is
        /// missing, so callers cannot tell that case apart from a native -1.
        /// </summary>
        public static int Connect()
        {
            int result = -1;
            try
            {
                if (_UseFiles == true)
                {
                    result = 1;
                }
                else {
                    result = T1_Connect();
                }
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Same shape as Connect: 1 in file mode, the raw native result otherwise, and -1 when the
        /// DLL or export cannot be reached.
        /// </summary>
        public static int Disconnect()
        {
            int result = -1;
            try
            {
                if (_UseFiles == true)
                {
                    result = 1;
                }
                else
                {
                    result = T1_Disconnect();
                }
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Same shape as Connect; in file mode a ping always succeeds with 1, so it says nothing
        /// about any connection.
        /// </summary>
        public static int Ping()
        {
            int result = -1;
            try
            {
                if (_UseFiles == true)
                {
                    result = 1;
                }
                else
                {
                    result = T1_Ping();
                }
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Same shape as Connect; file mode has nothing to flush and returns 1.
        /// </summary>
        public static int Flush()
        {
            int result = -1;
            try
            {
                if (_UseFiles == true)
                {
                    result = 1;
                }
                else
                {
                    result = T1_Flush();
                }
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }

            return result;
        }

        /// <summary>
        /// Sends the fixed text "Writing" with its length of 7 and discards the native result. It
        /// ignores _UseFiles, so it always needs the DLL.
        /// </summary>
        public static void Write()
        {
            try
            {
                String test = "Writing";
                int result = T1_Write(ref test, test.Length);
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Mirror of Write with the fixed text "Reading", also 7 characters long. Any text the
        /// native side places in the by-ref string is discarded, and so is the count it returns.
        /// </summary>
        public static void Read()
        {
            try
            {
                String test = "Reading";
                int result = T1_Read(ref test, test.Length);
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Reads a named file either from local disk or through T1_FileRead, returning at most
        /// 65536 bytes. The result is null when the file cannot be opened, the DLL is unavailable
        /// or the native count is negative, and an empty array when zero bytes come back.
        /// </summary>
        public static byte[] FileRead(String fname)
        {
            // Hard cap for this wrapper: content past the first 65536 bytes is not returned on
            // either path.
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;
            
            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    // fname is used as given, so a relative name resolves against the current
                    // working directory. FileMode.Open throws if the file is absent, and the catch
                    // below turns that into a null result.
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    // A single Read call for up to bufsize bytes; it returns 0 for an empty file,
                    // which yields an empty array rather than null.
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        // Trims to the count actually read. For example, a 1200-byte file fills
                        // buf[0..1199], and the returned array is exactly 1200 bytes long, leaving
                        // the rest of the 65536-byte scratch buffer behind.
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    // The native count decides how much of buf is valid. A negative value skips
                    // the copy and leaves data null, so the caller sees the same result as a
                    // missing file.
                    int bytesRead = T1_FileRead(fname, buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            // data stays null on every failure path, because each catch only logs or swallows and
            // never assigns it.
            return data;
        }

        /// <summary>
        /// Writes the first nbytes of data to the named file, either on disk or through
        /// T1_FileWrite. It returns 1 on success and -1 on any caught failure.
        /// </summary>
        public static int FileWrite(String fname, byte[] data, int nbytes)
        {
            int result = -1;
            
            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    // File.Create creates the file or truncates an existing one, so the old
                    // content is replaced in full rather than patched.
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    // Writes data[0..nbytes-1]. A null array or an nbytes larger than data.Length
                    // throws, and the bare catch below turns that into -1.
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    // Any non-negative native return becomes 1, so the caller learns only success
                    // or failure, never a byte count.
                    if (T1_FileWrite(fname, data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }        

        /// <summary>
        /// Returns up to 65536 bytes of status, read from status.txt in file mode or fetched
        /// through the generic command interface otherwise. It has the same null and empty-array
        /// rules as FileRead.
        /// </summary>
        public static byte[] StatusRead()
        {
            String fname = "status.txt";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    // No outgoing payload is needed for this command, so a null array with size 0
                    // is passed, which the interop layer hands over as a null pointer. The receive
                    // capacity is the whole 65536-byte buffer.
                    int bytesRead = T1_ReadCommand(T1_CMD_STATUS_READ, null, 0, buf, (uint)buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Same file-mode behaviour as StatusRead, also reading status.txt, but the native path
        /// calls the dedicated T1_StatusRead export instead of T1_ReadCommand.
        /// </summary>
        public static byte[] StatusRead_Old()
        {
            String fname = "status.txt";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;
            
            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_StatusRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Goes through FileRead with a fixed name, so it follows _UseFiles and the 65536-byte cap,
        /// and it returns null on the same failures.
        /// </summary>
        public static byte[] HandSRead()
        {
            return T1Dll.FileRead("HAND.CSV");
        }

        public static int HandSDelete()
        {
            throw new Exception("HandSDelete not implemented");
        }

        /// <summary>
        /// Same read pattern as FileRead against datalog.csv. The buffer here is 2,048,000 bytes
        /// and is allocated afresh on every call, so each read costs about 2 MB of scratch memory
        /// whatever the actual size.
        /// </summary>
        public static byte[] DatalogRead()
        {
            String fname = "datalog.csv";
            int bufsize = 2048000;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_DatalogRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Starts from 0 rather than -1, so a missing DLL or export returns 0 here. In file mode it
        /// reports 1 and deletes nothing on disk; otherwise the native result is returned
        /// unchanged.
        /// </summary>
        public static int DatalogDelete()
        {
            int result = 0;
            
            if (_UseFiles == true)
            {
                result = 1;
            }
            else
            {
                try
                {
                    result = T1_DatalogDelete();
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Reads config.ini or calls T1_ConfigRead, capped at 65536 bytes, with the shared null and
        /// empty-array rules.
        /// </summary>
        public static byte[] ConfigRead()
        {
            string fname = "config.ini";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_ConfigRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Writes to the same config.ini that ConfigRead reads, so in file mode a write followed by
        /// a read returns the bytes just written, up to the 65536-byte read cap.
        /// </summary>
        public static int ConfigWrite(byte[] data, int nbytes)
        {
            string fname = "config.ini";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_ConfigWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        public static byte[] GasTableRead()
        {
            string fname = "gastable.isg";
            // 65536 * 4 = 262,144 bytes: the largest gas table content either path can return.
            int bufsize = 65536 * 4;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_GasTableRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Pairs with GasTableRead on gastable.isg. Content longer than 262,144 bytes can be
        /// written, but a later GasTableRead returns only the first 262,144 bytes.
        /// </summary>
        public static int GasTableWrite(byte[] data, int nbytes)
        {
            string fname = "gastable.isg";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_GasTableWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }
        
        /// <summary>
        /// Reads factory.isc or calls T1_CalFactRead, capped at 65536 bytes.
        /// </summary>
        public static byte[] CalFactRead()
        {
            string fname = "factory.isc";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_CalFactRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Writes factory.isc in file mode. The user calibration has its own file, so writing one
        /// never changes the other.
        /// </summary>
        public static int CalFactWrite(byte[] data, int nbytes)
        {
            string fname = "factory.isc";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_CalFactWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Reads user.isc or calls T1_CalUserRead, capped at 65536 bytes; separate from the factory
        /// calibration handled above.
        /// </summary>
        public static byte[] CalUserRead()
        {
            string fname = "user.isc";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_CalUserRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Write counterpart of CalUserRead, on user.isc or through T1_CalUserWrite, returning 1 or
        /// -1.
        /// </summary>
        public static int CalUserWrite(byte[] data, int nbytes)
        {
            string fname = "user.isc";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_CalUserWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Reads logo.bmp or calls T1_LogoRead. The 65536-byte cap means a larger bitmap comes back
        /// cut short, which a caller decoding it would have to handle.
        /// </summary>
        public static byte[] LogoRead()
        {
            string fname = "logo.bmp";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_LogoRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Write counterpart of LogoRead; the bytes are stored exactly as given, with no check of
        /// the image format.
        /// </summary>
        public static int LogoWrite(byte[] data, int nbytes)
        {
            string fname = "logo.bmp";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_LogoWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        public static byte[] FirmwareRead()
        {
            string fname = "firmware.isf";
            // 65536 * 32 = 2,097,152 bytes, the largest fixed buffer in this class, allocated on
            // every call.
            int bufsize = 65536 * 32;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_FirmwareRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Writes firmware.isf in file mode or sends the image through T1_FirmwareWrite. Either way
        /// it only stores the image; applying it is a separate FirmwareUpdate call.
        /// </summary>
        public static int FirmwareWrite(byte[] data, int nbytes)
        {
            string fname = "firmware.isf";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_FirmwareWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Reads feature.isu or calls T1_FeatureRead, capped at 65536 bytes.
        /// </summary>
        public static byte[] FeatureRead()
        {
            string fname = "feature.isu";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                //
                // Read the file from disk!
                // This is used for testing only.
                //
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();

                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_FeatureRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Write counterpart of FeatureRead, with the same 1 or -1 result mapping.
        /// </summary>
        public static int FeatureWrite(byte[] data, int nbytes)
        {
            string fname = "feature.isu";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_FeatureWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Passes a zero-filled 65536-byte buffer and its length to the native update. Whatever the
        /// native side places in it is dropped; only a 1 or -1 outcome is returned. In file mode it
        /// reports 1 without doing anything.
        /// </summary>
        public static int FirmwareUpdate()
        {
            byte[] buf = new byte[65536];
            int result = -1;

            if (_UseFiles == true)
            {
                result = 1;
            }
            else
            {
                try
                {
                    if (T1_FirmwareUpdate(buf, buf.Length) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Read the legacy directory data
        /// </summary>
        public static byte[] DirectoryRead()
        {
            // There is no _UseFiles branch, so this always needs the DLL. The native return value
            // is ignored, and the whole 4000-byte shared array is returned. Bytes past what the
            // native side filled keep the zeros from allocation or the leftovers of an earlier
            // call.
            try
            {
                T1_DirectoryRead(_DirectoryData, _DirectoryData.Length);

                return _DirectoryData;
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Always calls the DLL, even in file mode. The native result is returned unchanged, and -1
        /// means either a native failure or a missing DLL or export.
        /// </summary>
        public static int LowLevelFormat()
        {
            int result = -1;
            
            try
            {
                result = T1_LowLevelFormat();
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same shape as LowLevelFormat: no file-mode shortcut, raw native result, and -1 when the
        /// DLL or export is missing.
        /// </summary>
        public static int HighLevelFormat()
        {
            int result = -1;
            
            try
            {
                result = T1_HighLevelFormat();
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same shape as LowLevelFormat; file mode does not stop the native restart from being
        /// sent.
        /// </summary>
        public static int Restart()
        {
            int result = -1;
            
            try
            {
                result = T1_Restart();
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Same shape as LowLevelFormat, returning the native disk-check result as is.
        /// </summary>
        public static int CheckDisk()
        {
            int result = -1;
            
            try
            {
                result = T1_CheckDisk();
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Allocates a new 1024-byte array on each call, stores it in the static field and returns
        /// it whole. The native count is ignored, so the tail past the filled part stays zero, and
        /// a caller has to find the end of the content itself.
        /// </summary>
        public static byte[] ErrorlogRead()
        {
            _ErrorlogData = new byte[1024];

            try
            {
                T1_ErrorlogRead(_ErrorlogData, _ErrorlogData.Length);

                return _ErrorlogData;
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return null;
        }

        /// <summary>
        /// Always calls the DLL; unlike DatalogDelete, there is no file-mode shortcut, and the
        /// default here is -1.
        /// </summary>
        public static int ErrorlogDelete()
        {
            int result = -1;
            
            try
            {
                result = T1_ErrorlogDelete();
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Always calls the DLL and returns its result unchanged, or -1 when the DLL or export is
        /// missing.
        /// </summary>
        public static int AllowFactoryCalibration()
        {
            int result = -1;
            
            try
            {
                result = T1_AllowFactoryCalibration();
            }
            catch (DllNotFoundException )
            {
            }
            catch (System.EntryPointNotFoundException ex)
            {
                System.Console.WriteLine(ex.ToString());
            }
            return result;
        }

        /// <summary>
        /// Reads flow.dat or calls T1_FlowRead, capped at 65536 bytes, with the same null and
        /// empty-array rules as the other reads.
        /// </summary>
        public static byte[] FlowRead()
        {
            string fname = "flow.dat";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_FlowRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned.
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }

        /// <summary>
        /// Deletes the named file on disk or through T1_FileDelete, returning 1 on success or -1 on
        /// a failing native call.
        /// </summary>
        public static int FileDelete(String fname)
        {
            int result = -1;
            
            if (_UseFiles == true)
            {
                // This call is not inside a try, so an invalid path or denied access throws to the
                // caller. File.Delete does not throw for a file that does not exist, so that case
                // still returns 1.
                File.Delete(fname);   
                result = 1;
            }
            else
            {
                try
                {                    
                    // A non-negative native result maps to 1; the value itself is not passed on.
                    if(T1_FileDelete(fname) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }

            return result;
        }

        /// <summary>
        /// Writes flow.dat or calls T1_FlowWrite. Together with FlowRead it round-trips in file
        /// mode up to the 65536-byte read cap.
        /// </summary>
        public static int FlowWrite(byte[] data, int nbytes)
        {
            string fname = "flow.dat";
            int result = -1;

            if (_UseFiles == true)
            {
                //
                // Write the file to disk!
                // This is used for testing only.
                //
                try
                {
                    FileStream fs = File.Create(fname);
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(data, 0, nbytes);
                    writer.Close();
                    fs.Close();
                    result = 1;
                }
                catch
                {
                }
            }
            else
            {
                try
                {
                    if (T1_FlowWrite(data, nbytes) >= 0)
                    {
                        result = 1;
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return result;
        }

        /// <summary>
        /// Takes no command argument and never calls T1_ReadCommand. It reads flow.dat in file mode
        /// and calls T1_FlowRead otherwise, so its result is the same as FlowRead's, with the same
        /// 65536-byte cap and the same null rules.
        /// </summary>
        public static byte[] ReadCommand()
        {
            string fname = "flow.dat";
            int bufsize = 65536;
            byte[] buf = new byte[bufsize];
            byte[] data = null;

            if (_UseFiles == true)
            {
                try
                {
                    BinaryReader reader = new BinaryReader(new FileStream(fname, FileMode.Open, FileAccess.Read));
                    int bytesRead = reader.Read(buf, 0, bufsize);
                    reader.Close();
                    if (bytesRead >= 0)
                    {
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (Exception )
                {
                }
            }
            else
            {
                try
                {
                    int bytesRead = T1_FlowRead(buf, buf.Length);

                    if (bytesRead >= 0)
                    {
                        //
                        // Return only the bytes actually returned.
                        //
                        data = new byte[bytesRead];
                        Array.Copy(buf, data, bytesRead);
                    }
                }
                catch (DllNotFoundException )
                {
                }
                catch (System.EntryPointNotFoundException ex)
                {
                    System.Console.WriteLine(ex.ToString());
                }
            }
            return data;
        }
    }
}
