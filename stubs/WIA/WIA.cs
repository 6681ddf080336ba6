// Stand-in for WIA, the Windows Image Acquisition COM library (its interop assembly Interop.WIA),
// and for the scanner behind it. It is not WIA: it holds only the members that Scan2PDF calls.
// Its scanners are listed one per line in the text file that the environment variable
// SCAN2PDF_SCANNERS names (one default scanner when the variable is unset, none when the file is
// missing). A line added or removed while the program runs raises WIA's connect or disconnect
// event. A scan renders a page of the size that the item's properties ask for (Horizontal and
// Vertical Extent in pixels, a default bed of 8.5 x 11.7 in when unset) at the set resolution,
// stored as the image's DPI, in colour, grey or black and white by Current Intent, with Brightness
// and Contrast applied, and returns it as JPEG data.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WIA
{
    public enum WiaDeviceType
    {
        UnspecifiedDeviceType = 0,
        ScannerDeviceType = 1
    }

    public enum WiaImageIntent
    {
        UnspecifiedIntent = 0,
        ColorIntent = 1,
        GrayscaleIntent = 2,
        TextIntent = 4
    }

    public enum WiaImageBias
    {
        MinimizeSize = 65536,
        MaximizeQuality = 131072
    }

    public delegate void _IDeviceManagerEvents_OnEventEventHandler(string EventID, string DeviceID, string ItemID);

    public class DeviceManagerClass
    {
        const string DeviceConnected = "{A28BBADE-64B6-11D2-A231-00C04FA31809}";
        const string DeviceDisconnected = "{143E4E83-6497-11D2-A231-00C04FA31809}";

        List<string> registered = new List<string>();
        List<string> present;
        Timer timer;

        public event _IDeviceManagerEvents_OnEventEventHandler OnEvent;

        public DeviceInfos DeviceInfos
        {
            get { return new DeviceInfos(Scanners()); }
        }

        /// <summary>
        /// The scanner list file is watched from the first registration on; the events are raised
        /// on the thread that registered them.
        /// </summary>
        public void RegisterEvent(string EventID, string DeviceID = "*")
        {
            registered.Add(EventID);
            if (timer != null)
                return;
            present = Scanners();
            timer = new Timer();
            timer.Interval = 300;
            timer.Tick += delegate { Poll(); };
            timer.Start();
        }

        void Poll()
        {
            List<string> now = Scanners();
            List<string> before = present;
            present = now;
            foreach (string name in now)
                if (!before.Contains(name))
                    Raise(DeviceConnected, DeviceInfo.IdOf(name));
            foreach (string name in before)
                if (!now.Contains(name))
                    Raise(DeviceDisconnected, DeviceInfo.IdOf(name));
        }

        void Raise(string eventID, string deviceID)
        {
            if (registered.Contains(eventID) && OnEvent != null)
                OnEvent(eventID, deviceID, "");
        }

        internal static List<string> Scanners()
        {
            List<string> names = new List<string>();
            string file = Environment.GetEnvironmentVariable("SCAN2PDF_SCANNERS");
            if (string.IsNullOrEmpty(file))
            {
                names.Add("Stand-in Scanner");
                return names;
            }
            try
            {
                foreach (string line in File.ReadAllLines(file))
                    if (line.Trim().Length > 0 && !names.Contains(line.Trim()))
                        names.Add(line.Trim());
            }
            catch (IOException)
            {
            }
            return names;
        }
    }

    public class DeviceInfos : IEnumerable
    {
        List<DeviceInfo> infos = new List<DeviceInfo>();

        internal DeviceInfos(List<string> names)
        {
            foreach (string name in names)
                infos.Add(new DeviceInfo(name));
        }

        public IEnumerator GetEnumerator()
        {
            return infos.GetEnumerator();
        }
    }

    public class DeviceInfo
    {
        string name;

        internal DeviceInfo(string name)
        {
            this.name = name;
            DeviceID = IdOf(name);
            Properties = new Properties();
            Properties.Add("Name", name);
        }

        internal static string IdOf(string name)
        {
            return "STANDIN\\" + name;
        }

        public string DeviceID { get; private set; }

        public Properties Properties { get; private set; }

        public Device Connect()
        {
            if (!DeviceManagerClass.Scanners().Contains(name))
                throw new COMException("The device is offline.", unchecked((int)0x80210005));
            return new Device();
        }
    }

    public class Device
    {
        internal Device()
        {
            Items = new Items(new Item());
        }

        public Items Items { get; private set; }
    }

    public class Items
    {
        Item item;

        internal Items(Item item)
        {
            this.item = item;
        }

        /// <summary>
        /// One-based, as in WIA; the stand-in's scanners have one item, the flatbed.
        /// </summary>
        public Item this[int Index]
        {
            get
            {
                if (Index != 1)
                    throw new ArgumentOutOfRangeException("Index");
                return item;
            }
        }
    }

    public class Item
    {
        internal Item()
        {
            Properties = new Properties();
            Properties.Add("Horizontal Resolution", 100);
            Properties.Add("Vertical Resolution", 100);
            Properties.Add("Current Intent", (int)WiaImageIntent.ColorIntent);
            Properties.Add("Brightness", 0);
            Properties.Add("Contrast", 0);
            Properties.Add("Horizontal Extent", 0);
            Properties.Add("Vertical Extent", 0);
        }

        public Properties Properties { get; private set; }

        int Read(string name)
        {
            return Convert.ToInt32(Properties.Find(name).get_Value());
        }

        /// <summary>
        /// Renders the page the properties ask for: a white sheet with a frame, a line of text and
        /// three colour bars.
        /// </summary>
        internal ImageFile Scan()
        {
            int hres = Read("Horizontal Resolution");
            int vres = Read("Vertical Resolution");
            int width = Read("Horizontal Extent");
            int height = Read("Vertical Extent");
            if (width <= 0)
                width = (int)(8.5f * hres);
            if (height <= 0)
                height = (int)(11.7f * vres);

            using (Bitmap page = new Bitmap(width, height, PixelFormat.Format24bppRgb))
            {
                page.SetResolution(hres, vres);
                using (Graphics g = Graphics.FromImage(page))
                {
                    g.Clear(Color.White);
                    int m = hres / 2;
                    g.DrawRectangle(new Pen(Color.Black, Math.Max(1, hres / 50)), m, m, width - 2 * m, height - 2 * m);
                    using (Font font = new Font(FontFamily.GenericSansSerif, 24f, GraphicsUnit.Point))
                        g.DrawString("Scanned " + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), font, Brushes.Black, m * 2, m * 2);
                    Color[] bars = { Color.Red, Color.Green, Color.Blue };
                    for (int i = 0; i < bars.Length; i++)
                        using (Brush b = new SolidBrush(bars[i]))
                            g.FillRectangle(b, m * 2 + i * hres, m * 4, hres * 3 / 4, vres);
                }
                Adjust(page, (WiaImageIntent)Read("Current Intent"), Read("Brightness"), Read("Contrast"));

                using (MemoryStream ms = new MemoryStream())
                {
                    page.Save(ms, ImageFormat.Jpeg);
                    // libgdiplus writes no resolution, so it goes into the JFIF header here:
                    // units 1 (dots per inch), then the horizontal and vertical density.
                    byte[] jpeg = ms.ToArray();
                    jpeg[13] = 1;
                    jpeg[14] = (byte)(hres >> 8);
                    jpeg[15] = (byte)hres;
                    jpeg[16] = (byte)(vres >> 8);
                    jpeg[17] = (byte)vres;
                    return new ImageFile(jpeg);
                }
            }
        }

        /// <summary>
        /// Brightness and contrast run from -1000 to 1000: brightness shifts each channel by up to
        /// 255, contrast scales it around the middle by 0 to 2. Grey takes the luminance, text
        /// (black and white) its threshold at the middle.
        /// </summary>
        static void Adjust(Bitmap page, WiaImageIntent intent, int brightness, int contrast)
        {
            float offset = brightness * 255f / 1000f;
            float factor = (1000f + contrast) / 1000f;
            Rectangle rect = new Rectangle(0, 0, page.Width, page.Height);
            BitmapData data = page.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
            byte[] row = new byte[data.Stride];
            for (int y = 0; y < page.Height; y++)
            {
                IntPtr line = new IntPtr(data.Scan0.ToInt64() + (long)y * data.Stride);
                Marshal.Copy(line, row, 0, row.Length);
                for (int x = 0; x < page.Width * 3; x += 3)
                {
                    for (int c = 0; c < 3; c++)
                        row[x + c] = (byte)Math.Max(0, Math.Min(255, (row[x + c] - 128) * factor + 128 + offset));
                    if (intent == WiaImageIntent.GrayscaleIntent || intent == WiaImageIntent.TextIntent)
                    {
                        int grey = (row[x] * 114 + row[x + 1] * 587 + row[x + 2] * 299) / 1000;
                        if (intent == WiaImageIntent.TextIntent)
                            grey = grey < 128 ? 0 : 255;
                        row[x] = row[x + 1] = row[x + 2] = (byte)grey;
                    }
                }
                Marshal.Copy(row, 0, line, row.Length);
            }
            page.UnlockBits(data);
        }
    }

    public class Properties : IEnumerable
    {
        List<Property> properties = new List<Property>();

        internal void Add(string name, object value)
        {
            properties.Add(new Property(name, value));
        }

        internal Property Find(string name)
        {
            foreach (Property p in properties)
                if (p.Name == name)
                    return p;
            throw new COMException("Property not found: " + name);
        }

        public IEnumerator GetEnumerator()
        {
            return properties.GetEnumerator();
        }
    }

    public class Property
    {
        object value;

        internal Property(string name, object value)
        {
            Name = name;
            this.value = value;
        }

        public string Name { get; private set; }

        public object get_Value()
        {
            return value;
        }

        public void set_Value(ref object Value)
        {
            value = Value;
        }
    }

    public class ImageFile
    {
        internal ImageFile(byte[] data)
        {
            FileData = new Vector(data);
        }

        public Vector FileData { get; private set; }
    }

    public class Vector
    {
        byte[] data;

        internal Vector(byte[] data)
        {
            this.data = data;
        }

        public object get_BinaryData()
        {
            return data;
        }
    }

    public class CommonDialogClass
    {
        /// <summary>
        /// Scans one page from the selected device with the item's defaults. The device is asked
        /// for when there are several or when AlwaysSelectDevice is set; a cancelled choice gives
        /// null, or an error when CancelError is set.
        /// </summary>
        public ImageFile ShowAcquireImage(WiaDeviceType DeviceType, WiaImageIntent Intent, WiaImageBias Bias, string FormatID, bool AlwaysSelectDevice, bool UseCommonUI, bool CancelError)
        {
            List<string> names = DeviceManagerClass.Scanners();
            if (names.Count == 0)
                throw new COMException("No scanner is connected.", unchecked((int)0x80210015));

            string name = names[0];
            if (AlwaysSelectDevice || names.Count > 1)
            {
                name = SelectDevice(names);
                if (name == null)
                {
                    if (CancelError)
                        throw new COMException("The user cancelled.", unchecked((int)0x80210064));
                    return null;
                }
            }

            Item item = new DeviceInfo(name).Connect().Items[1];
            if (Intent != WiaImageIntent.UnspecifiedIntent)
            {
                object intent = (int)Intent;
                item.Properties.Find("Current Intent").set_Value(ref intent);
            }
            return item.Scan();
        }

        public object ShowTransfer(Item Item, string FormatID, bool CancelError)
        {
            return Item.Scan();
        }

        static string SelectDevice(List<string> names)
        {
            using (Form form = new Form())
            {
                ListBox list = new ListBox();
                list.Items.AddRange(names.ToArray());
                list.SelectedIndex = 0;
                list.SetBounds(12, 12, 260, 100);
                Button ok = new Button();
                ok.Text = "OK";
                ok.DialogResult = DialogResult.OK;
                ok.SetBounds(116, 124, 75, 23);
                Button cancel = new Button();
                cancel.Text = "Cancel";
                cancel.DialogResult = DialogResult.Cancel;
                cancel.SetBounds(197, 124, 75, 23);
                form.Text = "Select Device";
                form.ClientSize = new Size(284, 159);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                form.Controls.AddRange(new Control[] { list, ok, cancel });
                if (form.ShowDialog() != DialogResult.OK)
                    return null;
                return (string)list.SelectedItem;
            }
        }
    }
}
