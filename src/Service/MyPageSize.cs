/*
 * Manages custom paper forms on a named printer through Win32 spooler and GDI calls. GetPrintForm
 * looks a paper name up in the printer's PaperSizes list, and SetPrintForm uses that lookup to
 * choose between updating an existing form with SetForm and creating it through
 * AddCustomPaperSize, which deletes and re-adds the form. Each spooler path opens its own printer
 * handle with administer and use rights and closes it in a finally block. On non-NT platforms
 * SetPrintForm does nothing, while AddCustomPaperSize instead applies a user-sized DEVMODE to a
 * temporary device context.
 */
using System;
using System.Text;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Security;


namespace ZalroDex.Service
{
    public class MyPageSize
    {
        /// <summary>
        /// Access rights for OpenPrinter; adding, changing or deleting forms needs the administer
        /// right, so the callers request both together.
        /// </summary>
        private const int PRINTER_ACCESS_ADMINISTER = 0x4;
        private const int PRINTER_ACCESS_USE = 0x8;

        /// <summary>
        /// DEVMODE dmFields bits telling the driver that the paper size, length and width fields
        /// carry values.
        /// </summary>
        private const int DM_PAPERSIZE = 0x2;
        private const int DM_PAPERLENGTH = 0x4;
        private const int DM_PAPERWIDTH = 0x8;

        /// <summary>
        /// dmPaperSize value meaning the size comes from dmPaperLength and dmPaperWidth rather than
        /// from a predefined paper.
        /// </summary>
        private const short DMPAPER_USER = 256;

        /// <summary>
        /// String parameters of these spooler and GDI entry points marshal as Unicode to match the
        /// wide variants chosen by CharSet.Unicode.
        /// </summary>
        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall ), SuppressUnmanagedCodeSecurity]
        static extern Boolean OpenPrinter([MarshalAs(UnmanagedType.LPTStr)]String pPrinterName, out IntPtr phPrinter, ref
         PRINTER_DEFAULTS pDefault);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall ), SuppressUnmanagedCodeSecurity]
        static extern Boolean ClosePrinter(IntPtr phPrinter);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall ), SuppressUnmanagedCodeSecurity]
        static extern Boolean AddForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.I4)] Int32 Level, ref FORM_INFO_1 pForm);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall ), SuppressUnmanagedCodeSecurity]
        static extern Boolean DeleteForm(IntPtr hPrinter, [MarshalAs(UnmanagedType.LPTStr)]String pFormName);

        [DllImport("winspool.drv", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall ), SuppressUnmanagedCodeSecurity]
        static extern Boolean SetForm(IntPtr phPrinter, [MarshalAs(UnmanagedType.LPTStr)]String pFormName, [MarshalAs(UnmanagedType.I4)] Int32
         Level, ref FORM_INFO_1 pForm);

        /// <summary>
        /// Read right after a failed spooler call to put its error code into the log or exception
        /// message.
        /// </summary>
        [DllImport("kernel32.dll", ExactSpelling = true, CallingConvention = CallingConvention.StdCall ) , SuppressUnmanagedCodeSecurity]
        static extern Int32 GetLastError();

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        static extern IntPtr CreateDC([MarshalAs(UnmanagedType.LPTStr)] string lpszDriver, [MarshalAs(UnmanagedType.LPTStr)] string lpszDevice, [MarshalAs(UnmanagedType.LPTStr)] string lpszOutput, ref DEVMODE lpInitData);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        static extern IntPtr ResetDC(IntPtr hdc, ref DEVMODE lpInitData);

        [DllImport("gdi32.dll", CharSet = CharSet.Unicode, SetLastError = true, CallingConvention = CallingConvention.StdCall), SuppressUnmanagedCodeSecurity]
        static extern bool DeleteDC(IntPtr hdc);

        /// <summary>
        /// Returns the first paper size of the printer whose name matches paperName ignoring case,
        /// or null when none matches; a null paperName throws NullReferenceException as soon as one
        /// paper size is compared.
        /// </summary>
        public PaperSize GetPrintForm(string printerName, string paperName)
        {
            PaperSize ps = null;

            PrinterSettings PIS = new PrinterSettings();
            //设置打印机名
            PIS.PrinterName = printerName;
            foreach (PaperSize l_paperSize in PIS.PaperSizes)
            {
                // Both sides are lowered, so for example "a4" finds a paper listed as "A4".
                if (l_paperSize.PaperName.ToLower() == paperName.ToLower())
                {
                    ps = l_paperSize;
                    break;
                }
            }

            return ps;
        }
        /// <summary>
        /// Creates or updates a form of the given name and size on the printer. A SetForm failure
        /// is only logged; an exception from AddCustomPaperSize reaches the caller after this
        /// handle is closed. If the printer cannot be opened, or the platform is not NT, nothing
        /// happens and nothing is reported.
        /// </summary>
        public void SetPrintForm(string printerName, string paperName, float width, float height)
        {
            PlatformID os = System.Environment.OSVersion.Platform;

            if (os == PlatformID.Win32NT)
            {
                PRINTER_DEFAULTS l_def = new PRINTER_DEFAULTS();
                l_def.pDatatype = null;
                l_def.pDevMode = System.IntPtr.Zero;
                l_def.DesiredAccess = PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE;
                IntPtr l_hPrinter = System.IntPtr.Zero;
                if (OpenPrinter(printerName, out l_hPrinter, ref l_def))
                {
                    try
                    {
                        FORM_INFO_1 l_customPaperSize = new FORM_INFO_1();
                        l_customPaperSize.Flags = 0;
                        l_customPaperSize.pName = paperName;
                        // FORM_INFO_1 sizes are in thousandths of a millimetre, so the factor 100
                        // reads the inputs as tenths of a millimetre: width 800 becomes 80000, an
                        // 80 mm sheet, with any fraction truncated.
                        l_customPaperSize.size.width = (int)(width * 100);
                        l_customPaperSize.size.height = (int)(height * 100);
                        // The imageable area spans the whole sheet, so the form has no margins.
                        l_customPaperSize.ImageableArea.left = 0;
                        l_customPaperSize.ImageableArea.right = l_customPaperSize.size.width;
                        l_customPaperSize.ImageableArea.top = 0;
                        l_customPaperSize.ImageableArea.bottom = l_customPaperSize.size.height;

                        //先判断有没有自定义纸张大小，没有的时候必须先调用AddForm方法，否则有的打印机上设置不上去
                        bool result = false;
                        // The lookup goes through PrinterSettings rather than the open handle, so
                        // it reflects the forms the printer reports to .NET.
                        if (GetPrintForm(printerName, paperName) != null)
                        {
                            result = SetForm(l_hPrinter, paperName, 1, ref l_customPaperSize);
                        }
                        else
                        {
                            // AddCustomPaperSize opens a second handle while this one is still
                            // open and throws on failure, so reaching the next line means the form
                            // was added.
                            AddCustomPaperSize(printerName, paperName, width, height);
                            result = true;
                        }

                        // Only SetForm can leave result false; the failure is written to the log
                        // and the method returns normally.
                        if (!result)
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat("设置打印机纸张大小[{0}]信息出错,errorno=[{1}]", paperName, GetLastError());
                            LogHelper.NotesToFile("设置打印机纸张大小出错" + sb.ToString());
                        }
                    }
                    finally
                    {
                        // Runs even when AddCustomPaperSize throws, so the handle opened here is
                        // always released.
                        ClosePrinter(l_hPrinter);
                    }
                }
            }
        }

        /// <summary>
        /// Replaces any form of this name with one of the given size. On NT it deletes and then
        /// adds the form through the spooler, throwing ApplicationException when opening the
        /// printer or adding the form fails; elsewhere it applies the size through a device context
        /// and reports nothing.
        /// </summary>
        public void AddCustomPaperSize(string printerName, string paperName, float width, float height)
        {
            PlatformID os = System.Environment.OSVersion.Platform;

            if (os == PlatformID.Win32NT)
            {

                PRINTER_DEFAULTS l_def = new PRINTER_DEFAULTS();
                l_def.pDatatype = null;
                l_def.pDevMode = System.IntPtr.Zero;
                l_def.DesiredAccess = PRINTER_ACCESS_ADMINISTER | PRINTER_ACCESS_USE;
                IntPtr l_hPrinter = System.IntPtr.Zero;
                if (OpenPrinter(printerName, out l_hPrinter, ref l_def))
                {
                    try
                    {
                        //先删除指定的纸张信息
                        DeleteForm(l_hPrinter, paperName);

                        // The DeleteForm result above is ignored, so a form that does not exist
                        // yet is fine; removing it first keeps AddForm from failing on a name that
                        // is already present.
                        FORM_INFO_1 l_customPaperSize = new FORM_INFO_1();
                        // Flags 0 marks a user-defined form rather than a built-in or printer
                        // form.
                        l_customPaperSize.Flags = 0;
                        l_customPaperSize.pName = paperName;
                        l_customPaperSize.size.width = (int)(width * 100);
                        l_customPaperSize.size.height = (int)(height * 100);
                        l_customPaperSize.ImageableArea.left = 0;
                        l_customPaperSize.ImageableArea.right = l_customPaperSize.size.width;
                        l_customPaperSize.ImageableArea.top = 0;
                        l_customPaperSize.ImageableArea.bottom = l_customPaperSize.size.height;
                        // Level 1 tells the spooler that the buffer is a FORM_INFO_1.
                        if (!AddForm(l_hPrinter, 1, ref l_customPaperSize))
                        {
                            StringBuilder sb = new StringBuilder();
                            sb.AppendFormat("设置打印机纸张大小[{0}]信息出错,errorno=[{1}]", paperName, GetLastError());
                            throw new ApplicationException(sb.ToString());
                        }
                    }
                    finally
                    {
                        ClosePrinter(l_hPrinter);
                    }
                }
                else
                {
                    // Unlike SetPrintForm, a printer that cannot be opened is an error here.
                    StringBuilder sb = new StringBuilder();
                    sb.AppendFormat("打开打印机[{0}]失败,errorno=[{1}]", printerName, GetLastError());
                    throw new ApplicationException(sb.ToString());

                }
            }
            else
            {
                //创建打印设置
                DEVMODE l_printSet = new DEVMODE();
                // The paper fields are set and applied with ResetDC only when a device context was
                // created; the context is deleted right after, and a failed CreateDC is skipped
                // without notice.
                IntPtr hDC = CreateDC(null, printerName, null, ref l_printSet);
                if (hDC != System.IntPtr.Zero)
                {
                    l_printSet.dmPaperSize = DMPAPER_USER;
                    l_printSet.dmFields = DM_PAPERSIZE | DM_PAPERLENGTH | DM_PAPERWIDTH;
                    // The width and height are scaled by 2.54 and 10000 and truncated to short;
                    // the driver reads DEVMODE paper dimensions in tenths of a millimetre.
                    l_printSet.dmPaperWidth = (short)(width * 2.54 * 10000);
                    l_printSet.dmPaperLength = (short)(height * 2.54 * 10000);
                    ResetDC(hDC, ref l_printSet);
                    DeleteDC(hDC);
                }

            }
        }

        /// <summary>
        /// Managed mirror of the Win32 DEVMODE structure; field order and sizes must match the
        /// native layout, with the device and form names as fixed 32-character buffers.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct DEVMODE
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmDeviceName;
            [MarshalAs(UnmanagedType.U2)]
            public short dmSpecVersion;
            [MarshalAs(UnmanagedType.U2)]
            public short dmDriverVersion;
            [MarshalAs(UnmanagedType.U2)]
            public short dmSize;
            [MarshalAs(UnmanagedType.U2)]
            public short dmDriverExtra;
            [MarshalAs(UnmanagedType.U4)]
            public int dmFields;
            [MarshalAs(UnmanagedType.I2)]
            public short dmOrientation;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperSize;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperLength;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPaperWidth;
            [MarshalAs(UnmanagedType.I2)]
            public short dmScale;
            [MarshalAs(UnmanagedType.I2)]
            public short dmCopies;
            [MarshalAs(UnmanagedType.I2)]
            public short dmDefaultSource;
            [MarshalAs(UnmanagedType.I2)]
            public short dmPrintQuality;
            [MarshalAs(UnmanagedType.I2)]
            public short dmColor;
            [MarshalAs(UnmanagedType.I2)]
            public short dmDuplex;
            [MarshalAs(UnmanagedType.I2)]
            public short dmYResolution;
            [MarshalAs(UnmanagedType.I2)]
            public short dmTTOption;
            [MarshalAs(UnmanagedType.I2)]
            public short dmCollate;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string dmFormName;
            [MarshalAs(UnmanagedType.U2)]
            public short dmLogPixels;
            [MarshalAs(UnmanagedType.U4)]
            public int dmBitsPerPel;
            [MarshalAs(UnmanagedType.U4)]
            public int dmPelsWidth;
            [MarshalAs(UnmanagedType.U4)]
            public int dmPelsHeight;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDisplayFlags;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDisplayFrequency;
            [MarshalAs(UnmanagedType.U4)]
            public int dmICMMethod;
            [MarshalAs(UnmanagedType.U4)]
            public int dmICMIntent;
            [MarshalAs(UnmanagedType.U4)]
            public int dmMediaType;
            [MarshalAs(UnmanagedType.U4)]
            public int dmDitherType;
            [MarshalAs(UnmanagedType.U4)]
            public int dmReserved1;
            [MarshalAs(UnmanagedType.U4)]
            public int dmReserved2;
        }

        /// <summary>
        /// Width and height of a form, in the same unit as the rest of FORM_INFO_1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct SIZEL
        {
            public int width;
            public int height;
        }

        /// <summary>
        /// Passed to OpenPrinter; a null data type and a zero device mode keep the printer
        /// defaults, so the callers set only DesiredAccess.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct PRINTER_DEFAULTS
        {
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pDatatype;
            public IntPtr pDevMode;
            [MarshalAs(UnmanagedType.I4)]
            public int DesiredAccess;
        }

        /// <summary>
        /// Level-1 form description for AddForm and SetForm: flags, name, paper size and printable
        /// rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct FORM_INFO_1
        {
            [MarshalAs(UnmanagedType.I4)]
            public int Flags;
            [MarshalAs(UnmanagedType.LPTStr)]
            public string pName;
            public SIZEL size;
            public RECTL ImageableArea;
        }

        /// <summary>
        /// Printable rectangle inside the form, measured from the top-left corner of the sheet.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal struct RECTL
        {
            public int left;
            public int top;
            public int right;
            public int bottom;
        }
    }
}
