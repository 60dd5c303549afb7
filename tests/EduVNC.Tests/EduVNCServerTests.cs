using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace EduVNC.Tests
{
    // A viewer on loopback, speaking RFB 3.8 to the server of the window's "Control" tab.
    public class Viewer : IDisposable
    {
        private TcpClient client;
        private NetworkStream s;
        public Int32 Width, Height;
        public String Name, Refusal;

        public Viewer(Int32 port, String password)
        {
            client = new TcpClient("127.0.0.1", port);
            s = client.GetStream();
            s.ReadTimeout = 10000;
            Read(12);
            Send(Encoding.ASCII.GetBytes("RFB 003.008\n"));
            Byte security = Read(2)[1];
            Send(security);
            if (security == 19)
            {
                Read(2);
                Send(0, 2);
                Read(6);
                Byte[] pass = Encoding.UTF8.GetBytes(password);
                Send(0, 0, 1, 0, 0, 0, 0, 1, 0, 0, 0, (Byte)pass.Length, (Byte)'u');
                Send(pass);
            }
            if (Number(4) != 0)
            {
                Refusal = Encoding.ASCII.GetString(Read(Number(4)));
                return;
            }
            Send(1);
            Width = Number(2);
            Height = Number(2);
            Read(16);
            Name = Encoding.UTF8.GetString(Read(Number(4)));
        }

        public Byte[] Read(Int32 size)
        {
            Byte[] bytes = new Byte[size];
            for (Int32 done = 0, got; done < size; done += got)
                if ((got = s.Read(bytes, done, size - done)) <= 0)
                    throw new EndOfStreamException();
            return bytes;
        }

        public Int32 Number(Int32 size)
        {
            return Read(size).Aggregate(0, (value, b) => (value << 8) | b);
        }

        public void Send(params Byte[] bytes)
        {
            s.Write(bytes, 0, bytes.Length);
        }

        // A non-incremental request for one area: returns its pixels after checking the one Raw rectangle's header.
        public Byte[] Update(Int32 x, Int32 y, Int32 w, Int32 h, Int32 bytesPerPixel)
        {
            Byte[] area = new[] { x, y, w, h }.SelectMany(n => new[] { (Byte)(n >> 8), (Byte)n }).ToArray();
            Send(new Byte[] { 3, 0 }.Concat(area).ToArray());
            Assert.Equal(new Byte[] { 0, 0, 0, 1 }.Concat(area).Concat(new Byte[4]), Read(16));
            return Read(w * h * bytesPerPixel);
        }

        public void Dispose()
        {
            client.Close();
        }
    }

    public class EduVNCServerTests
    {
        private static MainFrm Start(String password, Boolean viewOnly, out Int32 port)
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            MainFrm frm = Window.Open();
            EduVNCServerTab tab = Window.Tabs(frm)[0];
            Window.Get<NumericUpDown>(tab, "PortNum").Value = port;
            Window.Get<CheckBox>(tab, "UsePassCB").Checked = password != null;
            Window.Get<TextBox>(tab, "PasswordTB").Text = password ?? "";
            Window.Get<CheckBox>(tab, "ViewOnlyCB").Checked = viewOnly;
            Window.Get<CheckBox>(tab, "UseLogCB").Checked = true;
            Window.Get<Button>(tab, "ServiceButton").PerformClick();
            Assert.True(tab.ServerStarted());
            return frm;
        }

        [Fact]
        public void WithoutPasswordAViewerGetsTheScreenSizeNameAndARawRectangle()
        {
            Int32 port;
            using (MainFrm frm = Start(null, false, out port))
            using (Viewer viewer = new Viewer(port, null))
            {
                Assert.Equal(Screen.PrimaryScreen.Bounds.Size, new Size(viewer.Width, viewer.Height));
                Assert.Equal("Control", viewer.Name);
                viewer.Update(1, 2, 3, 4, 4);
            }
        }

        [Fact]
        public void TheRightPasswordIsLetInAndAWrongOneRefusedAndLogged()
        {
            Int32 port;
            using (MainFrm frm = Start("sécret", false, out port))
            {
                using (Viewer viewer = new Viewer(port, "sécret"))
                    Assert.Null(viewer.Refusal);
                using (Viewer viewer = new Viewer(port, "guess"))
                    Assert.Equal("Wrong password", viewer.Refusal);
                // Accented letters are told apart, not all hashed as '?'.
                using (Viewer viewer = new Viewer(port, "sècret"))
                    Assert.Equal("Wrong password", viewer.Refusal);
                Assert.Contains(new EventLog("EduVNC").Entries.Cast<EventLogEntry>(), e => e.Message.StartsWith("Wrong password:127.0.0.1:"));
            }
        }

        [Fact]
        public void SetPixelFormatGivesTwoBytePixelsInTheViewersLayout()
        {
            Int32 port;
            using (MainFrm frm = Start(null, false, out port))
            using (Viewer viewer = new Viewer(port, null))
            {
                frm.BackColor = Color.Red;
                frm.Refresh();
                Application.DoEvents();
                Point corner = frm.PointToScreen(new Point(2, frm.ClientSize.Height - 2));
                // 16 bpp, depth 16, little-endian, true colour, maxima 31, 63, 31, shifts 11, 5, 0: red is F800.
                viewer.Send(0, 0, 0, 0, 16, 16, 0, 1, 0, 31, 0, 63, 0, 31, 11, 5, 0, 0, 0, 0);
                Assert.Equal(new Byte[] { 0, 0xF8 }, viewer.Update(corner.X, corner.Y, 1, 1, 2));
            }
        }

        [Fact]
        public void APointerEventMovesTheCursorUnlessViewOnly()
        {
            foreach (Boolean viewOnly in new[] { false, true })
            {
                Int32 port;
                using (MainFrm frm = Start(null, viewOnly, out port))
                using (Viewer viewer = new Viewer(port, null))
                {
                    Cursor.Position = new Point(5, 5);
                    viewer.Send(5, 0, 0, 40, 0, 30);
                    viewer.Update(0, 0, 1, 1, 4);
                    Assert.Equal(viewOnly ? new Point(5, 5) : new Point(40, 30), Cursor.Position);
                }
            }
        }
    }
}
