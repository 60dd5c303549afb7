using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace EduVNC.Classes
{
    /// <summary>
    /// RFB 3.8 (RFC 6143) server of one tab: Raw encoding, Security None or VeNCrypt Plain.
    /// </summary>
    public class EduVNCServer
    {
        public String askMsg;

        private EduVNCServerTab tab;
        private String name;
        private Int32 port;
        private String hashedPassword;
        private String passwordSalt;
        private Boolean viewOnly, usePassword, useLog, askMe, useIPv6;
        private TcpListener listener;
        private List<TcpClient> viewers = new List<TcpClient>();

        // RFB pixel format: bits per pixel, depth, big-endian flag, true colour flag,
        // red, green and blue maxima (two bytes each), red, green and blue shifts, padding.
        private static readonly Byte[] serverFormat = { 32, 24, 0, 1, 0, 255, 0, 255, 0, 255, 16, 8, 0, 0, 0, 0 };

        private const UInt32 KEYEVENTF_KEYUP = 0x2, MOUSEEVENTF_WHEEL = 0x800;
        // Pointer mask bits of the left, middle and right buttons, and their mouse_event down flags (up is twice down).
        private static readonly Int32[] buttonBits = { 1, 2, 4 };
        private static readonly UInt32[] buttonDown = { 0x2, 0x20, 0x8 };
        private static readonly Dictionary<UInt32, Keys> keysyms = new Dictionary<UInt32, Keys>
        {
            { 0xff0d, Keys.Return }, { 0xff08, Keys.Back }, { 0xff09, Keys.Tab }, { 0xff1b, Keys.Escape },
            { 0xffff, Keys.Delete }, { 0xff51, Keys.Left }, { 0xff52, Keys.Up }, { 0xff53, Keys.Right },
            { 0xff54, Keys.Down }, { 0xff50, Keys.Home }, { 0xff57, Keys.End }, { 0xff55, Keys.PageUp },
            { 0xff56, Keys.PageDown }, { 0xffe1, Keys.ShiftKey }, { 0xffe2, Keys.ShiftKey },
            { 0xffe3, Keys.ControlKey }, { 0xffe4, Keys.ControlKey }, { 0xffe9, Keys.Menu }, { 0xffea, Keys.Menu }
        };

        [DllImport("user32.dll")]
        private static extern void mouse_event(UInt32 dwFlags, Int32 dx, Int32 dy, Int32 dwData, UIntPtr dwExtraInfo);

        [DllImport("user32.dll")]
        private static extern void keybd_event(Byte bVk, Byte bScan, UInt32 dwFlags, UIntPtr dwExtraInfo);

        public EduVNCServer(EduVNCServerTab tab, String name, Int32 port, String hashedPassword, Boolean viewOnly, Boolean usePassword, Boolean useLog, Boolean askMe, String passwordSalt)
        {
            this.tab = tab;
            this.name = name;
            this.port = port;
            this.hashedPassword = hashedPassword;
            this.viewOnly = viewOnly;
            this.usePassword = usePassword;
            this.useLog = useLog;
            this.askMe = askMe;
            this.passwordSalt = passwordSalt;
        }

        public void setIPv6(Boolean use)
        {
            useIPv6 = use;
        }

        public void Start()
        {
            listener = new TcpListener(useIPv6 ? IPAddress.IPv6Any : IPAddress.Any, port);
            if (useIPv6)
                listener.Server.DualMode = true;
            listener.Start();
            Thread accept = new Thread(acceptViewers);
            accept.IsBackground = true;
            accept.Start(listener);
        }

        public void Stop()
        {
            listener.Stop();
            lock (viewers)
            {
                foreach (TcpClient viewer in viewers)
                    viewer.Close();
                viewers.Clear();
            }
        }

        private void acceptViewers(Object listening)
        {
            try
            {
                while (true)
                {
                    TcpClient viewer = ((TcpListener)listening).AcceptTcpClient();
                    lock (viewers)
                        viewers.Add(viewer);
                    Thread serve = new Thread(serveViewer);
                    serve.IsBackground = true;
                    serve.Start(viewer);
                }
            }
            catch (Exception) { }
        }

        private void log(String message, String address)
        {
            if (useLog)
                tab.addLog(message, address);
        }

        private void serveViewer(Object o)
        {
            TcpClient viewer = (TcpClient)o;
            String address = viewer.Client.RemoteEndPoint.ToString();
            Boolean admitted = false;
            try
            {
                NetworkStream s = viewer.GetStream();
                if (handshake(s, address))
                {
                    admitted = true;
                    tab.doBalloon(name, "Viewer connected: " + address);
                    log("Viewer connected", address);
                    serveMessages(s);
                }
            }
            catch (Exception) { }
            finally
            {
                lock (viewers)
                    viewers.Remove(viewer);
                viewer.Close();
                if (admitted)
                {
                    tab.doBalloon(name, "Viewer disconnected: " + address);
                    log("Viewer disconnected", address);
                }
            }
        }

        private Boolean handshake(NetworkStream s, String address)
        {
            send(s, Encoding.ASCII.GetBytes("RFB 003.008\n"));
            read(s, 12);
            Byte security = (Byte)(usePassword ? 19 : 1);
            send(s, new Byte[] { 1, security });
            if (read(s, 1)[0] != security)
                return false;
            if (usePassword)
            {
                send(s, new Byte[] { 0, 2 });
                read(s, 2);
                send(s, new Byte[] { 0, 1 }, number(256, 4));
                if (readNumber(s, 4) != 256)
                    return false;
                Int32 userLength = readNumber(s, 4), passwordLength = readNumber(s, 4);
                read(s, userLength);
                if (hash(Encoding.UTF8.GetString(read(s, passwordLength))) != hashedPassword)
                    return refuse(s, "Wrong password", address);
            }
            if (askMe && MessageBox.Show((askMsg ?? "A remote viewer asks to see this screen. Allow it?") + Environment.NewLine + address,
                                         name, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return refuse(s, "Refused by the local user", address);
            send(s, number(0, 4));
            read(s, 1);
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Byte[] serverName = Encoding.UTF8.GetBytes(name);
            send(s, number(screen.Width, 2), number(screen.Height, 2),
                 serverFormat,
                 number(serverName.Length, 4), serverName);
            return true;
        }

        private Boolean refuse(NetworkStream s, String reason, String address)
        {
            log(reason, address);
            Byte[] text = Encoding.ASCII.GetBytes(reason);
            send(s, number(1, 4), number(text.Length, 4), text);
            return false;
        }

        private String hash(String password)
        {
            StringBuilder sb = new StringBuilder();
            foreach (Byte b in new SHA1Managed().ComputeHash(Encoding.UTF8.GetBytes(password + passwordSalt)))
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }

        private void serveMessages(NetworkStream s)
        {
            Byte[] format = serverFormat, lastSent = null;
            Rectangle lastArea = Rectangle.Empty;
            Int32 buttons = 0;
            while (true)
            {
                switch (read(s, 1)[0])
                {
                    case 0:
                        read(s, 3);
                        format = read(s, 16);
                        lastSent = null;
                        break;
                    case 2:
                        read(s, 1);
                        read(s, 4 * readNumber(s, 2));
                        break;
                    case 3:
                        Boolean incremental = read(s, 1)[0] != 0;
                        Rectangle area = new Rectangle(readNumber(s, 2), readNumber(s, 2), readNumber(s, 2), readNumber(s, 2));
                        area.Intersect(new Rectangle(Point.Empty, Screen.PrimaryScreen.Bounds.Size));
                        if (incremental)
                            Thread.Sleep(100);
                        Byte[] pixels = area.Width * area.Height > 0 ? capture(area, format) : null;
                        if (pixels == null || (incremental && area == lastArea && StructuralComparisons.StructuralEqualityComparer.Equals(pixels, lastSent)))
                            send(s, new Byte[] { 0, 0, 0, 0 });
                        else
                        {
                            send(s, new Byte[] { 0, 0, 0, 1 }, number(area.X, 2), number(area.Y, 2), number(area.Width, 2), number(area.Height, 2), number(0, 4), pixels);
                            lastSent = pixels;
                            lastArea = area;
                        }
                        break;
                    case 4:
                        Boolean down = read(s, 3)[0] != 0;
                        Keys key = virtualKey((UInt32)readNumber(s, 4));
                        if (!viewOnly && key != Keys.None)
                            keybd_event((Byte)key, 0, down ? 0 : KEYEVENTF_KEYUP, UIntPtr.Zero);
                        break;
                    case 5:
                        Int32 mask = read(s, 1)[0], x = readNumber(s, 2), y = readNumber(s, 2);
                        if (!viewOnly)
                            buttons = pointer(mask, buttons, x, y);
                        break;
                    case 6:
                        read(s, 3);
                        read(s, readNumber(s, 4));
                        break;
                    default:
                        return;
                }
            }
        }

        private static Int32 pointer(Int32 mask, Int32 buttons, Int32 x, Int32 y)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Cursor.Position = new Point(screen.X + x, screen.Y + y);
            for (Int32 i = 0; i < buttonBits.Length; i++)
                if ((mask & buttonBits[i]) != (buttons & buttonBits[i]))
                    mouse_event((mask & buttonBits[i]) != 0 ? buttonDown[i] : buttonDown[i] * 2, 0, 0, 0, UIntPtr.Zero);
            if ((mask & 8) != 0 && (buttons & 8) == 0)
                mouse_event(MOUSEEVENTF_WHEEL, 0, 0, 120, UIntPtr.Zero);
            if ((mask & 16) != 0 && (buttons & 16) == 0)
                mouse_event(MOUSEEVENTF_WHEEL, 0, 0, -120, UIntPtr.Zero);
            return mask;
        }

        private static Keys virtualKey(UInt32 keysym)
        {
            if (keysym >= 'a' && keysym <= 'z')
                return (Keys)(keysym - 'a' + 'A');
            if ((keysym >= 'A' && keysym <= 'Z') || (keysym >= '0' && keysym <= '9') || keysym == ' ')
                return (Keys)keysym;
            if (keysym >= 0xffbe && keysym <= 0xffc9)
                return Keys.F1 + (Int32)(keysym - 0xffbe);
            Keys key;
            return keysyms.TryGetValue(keysym, out key) ? key : Keys.None;
        }

        // The area of the primary screen in the viewer's true colour pixel format (see serverFormat).
        private static Byte[] capture(Rectangle area, Byte[] format)
        {
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            Int32[] argb = new Int32[area.Width * area.Height];
            using (Bitmap bmp = new Bitmap(area.Width, area.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                    g.CopyFromScreen(screen.X + area.X, screen.Y + area.Y, 0, 0, area.Size);
                BitmapData data = bmp.LockBits(new Rectangle(Point.Empty, area.Size), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                Marshal.Copy(data.Scan0, argb, 0, argb.Length);
                bmp.UnlockBits(data);
            }
            Int32 size = format[0] / 8, redMax = (format[4] << 8) | format[5], greenMax = (format[6] << 8) | format[7], blueMax = (format[8] << 8) | format[9];
            Byte[] pixels = new Byte[argb.Length * size];
            for (Int32 i = 0; i < argb.Length; i++)
            {
                Int64 value = ((Int64)(((argb[i] >> 16) & 255) * redMax / 255) << format[10])
                            | ((Int64)(((argb[i] >> 8) & 255) * greenMax / 255) << format[11])
                            | ((Int64)((argb[i] & 255) * blueMax / 255) << format[12]);
                for (Int32 b = 0; b < size; b++)
                    pixels[i * size + (format[2] != 0 ? size - 1 - b : b)] = (Byte)(value >> (8 * b));
            }
            return pixels;
        }

        private static Byte[] number(Int64 value, Int32 size)
        {
            Byte[] bytes = new Byte[size];
            for (Int32 i = 0; i < size; i++)
                bytes[i] = (Byte)(value >> (8 * (size - 1 - i)));
            return bytes;
        }

        private static Int32 readNumber(Stream s, Int32 size)
        {
            Int32 value = 0;
            foreach (Byte b in read(s, size))
                value = (value << 8) | b;
            return value;
        }

        private static Byte[] read(Stream s, Int32 size)
        {
            Byte[] bytes = new Byte[size];
            for (Int32 done = 0, got; done < size; done += got)
                if ((got = s.Read(bytes, done, size - done)) <= 0)
                    throw new EndOfStreamException();
            return bytes;
        }

        private static void send(NetworkStream s, params Byte[][] parts)
        {
            MemoryStream all = new MemoryStream();
            foreach (Byte[] part in parts)
                all.Write(part, 0, part.Length);
            s.Write(all.ToArray(), 0, (Int32)all.Length);
        }
    }
}
