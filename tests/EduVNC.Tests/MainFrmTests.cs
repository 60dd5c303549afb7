using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EduVNC.Tests
{
    // The tests write HKLM\SOFTWARE\EduVNC: the README's test command points Mono's registry at a new folder.
    public static class Window
    {
        public static MainFrm Open(params String[] savedServers)
        {
            Registry.LocalMachine.DeleteSubKeyTree("SOFTWARE\\EduVNC", false);
            foreach (String name in savedServers)
                Registry.LocalMachine.CreateSubKey("SOFTWARE\\EduVNC\\" + name).Close();
            MainFrm frm = new MainFrm();
            frm.Show();
            return frm;
        }

        public static T Get<T>(Control parent, String name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        public static EduVNCServerTab[] Tabs(MainFrm frm)
        {
            return Get<TabControl>(frm, "ServersTC").TabPages.Cast<EduVNCServerTab>().ToArray();
        }
    }

    public class MainFrmTests
    {
        [Fact]
        public void MakesATabPerSavedServerAndOneControlTabWhenNoneIsSaved()
        {
            using (MainFrm frm = Window.Open())
                Assert.Equal(new[] { "Control" }, Window.Tabs(frm).Select(t => t.getServiceName()));
            // Mono's registry gives key names back in lower case.
            using (MainFrm frm = Window.Open("lab1", "lab2"))
                Assert.Equal(new[] { "lab1", "lab2" }, Window.Tabs(frm).Select(t => t.getServiceName()));
        }

        [Fact]
        public void AddMakesATabUnderANewNameAndRemoveErasesItsKey()
        {
            using (MainFrm frm = Window.Open())
            {
                Window.Get<Button>(frm, "AddButton").PerformClick();
                Assert.Equal(new[] { "Control", "Control1" }, Window.Tabs(frm).Select(t => t.getServiceName()));
                Assert.NotNull(Registry.LocalMachine.OpenSubKey("SOFTWARE\\EduVNC\\Control1"));
                Window.Get<Button>(frm, "RemoveButton").PerformClick();
                Assert.Equal(new[] { "Control" }, Window.Tabs(frm).Select(t => t.getServiceName()));
                Assert.Null(Registry.LocalMachine.OpenSubKey("SOFTWARE\\EduVNC\\Control1"));
            }
        }

        [Fact]
        public void SavedSettingsAreReadBackAndASavedServiceStartsWithTheWindow()
        {
            using (MainFrm frm = Window.Open())
            {
                EduVNCServerTab tab = Window.Tabs(frm)[0];
                Window.Get<NumericUpDown>(tab, "PortNum").Value = 5999;
                Window.Get<CheckBox>(tab, "ViewOnlyCB").Checked = true;
                Window.Get<TextBox>(tab, "PasswordTB").Text = "secret";
                Window.Get<CheckBox>(tab, "IsServiceCB").Checked = true;
                Window.Get<Button>(tab, "ServiceSave").PerformClick();
            }
            MainFrm again = new MainFrm();
            again.Show();
            EduVNCServerTab read = Window.Tabs(again)[0];
            Assert.Equal(5999, Window.Get<NumericUpDown>(read, "PortNum").Value);
            Assert.True(Window.Get<CheckBox>(read, "ViewOnlyCB").Checked);
            Assert.True(read.ServerStarted());
            again.Close();
            Assert.False(read.ServerStarted());
        }
    }
}
