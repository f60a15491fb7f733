using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using AppKit;
using Daldevel.RemoteDesktopManager;
using Daldevel.RemoteDesktopManager.Business.DataSources;
using Daldevel.RemoteDesktopManager.Managers;
using Daldevel.RemoteDesktopManager.Services;
using RemoteDesktopManager;
using MacClient = RemoteDesktopManager.Client;
using Xunit;
using LogService = Daldevel.RemoteDesktopManager.Kernel.LogService;

namespace Security.Tests.Mac
{
    [Collection(MacClientCollection.Name)]
    public class ClientTests : IClassFixture<MariaDbFixture>
    {
        private readonly MariaDbFixture database;

        public ClientTests(MariaDbFixture database)
        {
            this.database = database;
            Person.StartsAfresh();
        }

        [Fact]
        public void MainSetsTheVariablesRegistersTheServicesAndRunsUntilNoEventIsLeft()
        {
            Environment.SetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting, null);
            DataSourceManager.DataSource = null;
            RegistrationService.IsFreeEdition = false;
            var dispatched = false;
            Person.Does(null, () => dispatched = true);

            MacClient.Main(new[] { "SECURITY_TESTS_VALUE=given", "SECURITY_TESTS_SPLIT=B=C", "-psn_0_1" });

            Assert.Equal("given", Marshal.PtrToStringAnsi(MacClient.getenv("SECURITY_TESTS_VALUE")));
            Assert.Equal(IntPtr.Zero, MacClient.getenv("SECURITY_TESTS_SPLIT"));
            Assert.Equal(new[] { "SECURITY_TESTS_VALUE=given", "SECURITY_TESTS_SPLIT=B=C" }, ((AppDelegate)NSApplication.SharedApplication.Delegate).Arguments);
            Assert.Equal(Path.Combine(new RemoteDesktopManagerDescriptor().ApplicationDataFolder, "CrashEvents.log"), AnalyticsManager.CrashEventsFilePath);
            Assert.True(RegistrationService.IsFreeEdition);
            Assert.True(RegistrationService.LicenseNotExpired);
            Assert.True(dispatched);
            Assert.Null(DataSourceManager.DataSource);
        }

        [Fact]
        public void TheProgramStartsAndExits()
        {
            var start = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "RemoteDesktopManager.exe") + "\" -psn_0_1") { UseShellExecute = false, RedirectStandardError = true };
            start.EnvironmentVariables.Remove(MySQLConnectionDataSource.ConnectionStringSetting);
            using (var program = Process.Start(start))
            {
                var log = program.StandardError.ReadToEnd();

                Assert.True(program.WaitForExit(60000));
                Assert.True(program.ExitCode == 0, log);
                Assert.Contains("com.daldevel.RemoteDesktopManager.free: services registered", log);
            }
        }

        [Fact]
        public void MainOpensTheDataSourceTheSettingNames()
        {
            Environment.SetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting, this.database.ConnectionString);
            try
            {
                MacClient.Main(new string[0]);
            }
            finally
            {
                Environment.SetEnvironmentVariable(MySQLConnectionDataSource.ConnectionStringSetting, null);
            }

            var dataSource = (MySQLConnectionDataSource)DataSourceManager.DataSource;
            Assert.Equal(this.database.ConnectionString, dataSource.ConnectionString);
            Assert.False(dataSource.Todo.TodoExists(Guid.NewGuid()));
            DataSourceManager.DataSource = null;
        }

        [Fact]
        public void DoEventsDispatchesAnEventForTheKeyWindowAndInModalModeDropsOthers()
        {
            var keyWindow = new NSWindow();
            var otherWindow = new NSWindow();
            keyWindow.MakeKeyAndOrderFront(null);
            var performed = string.Empty;

            Person.Does(otherWindow, () => performed += "other;");
            MacClient.DoEvents(true);
            Person.Does(keyWindow, () => performed += "key;");
            MacClient.DoEvents(true);
            Person.Does(otherWindow, () => performed += "other;");
            MacClient.DoEvents(false);

            Assert.Equal("key;other;", performed);
            Assert.Null(NSApplication.SharedApplication.NextEvent((NSEventMask)ulong.MaxValue, null, null, false));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AnUnhandledExceptionIsRecordedLoggedShownUnlessHandledAndTerminates(bool alreadyLogged)
        {
            AnalyticsManager.CrashEventsFilePath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            var exception = new InvalidOperationException("The test broke the program " + Guid.NewGuid());
            if (alreadyLogged)
            {
                LogService.LogError(exception);
            }
            string shown = null;
            Person.Does(null, () =>
            {
                shown = Person.Reads(NSApplication.SharedApplication.ModalWindow);
                Person.ClicksButton(NSApplication.SharedApplication.ModalWindow, "Close");
            });

            typeof(MacClient).GetMethod("HandleUnhandledException", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { exception });

            Assert.Contains("handled: False" + Environment.NewLine + exception, File.ReadAllText(AnalyticsManager.CrashEventsFilePath));
            Assert.True(LogService.LogError(exception));
            if (alreadyLogged)
            {
                Assert.Null(shown);
            }
            else
            {
                Assert.Contains(exception.Message, shown);
            }
            Assert.True(NSApplication.SharedApplication.Terminated);
            File.Delete(AnalyticsManager.CrashEventsFilePath);
        }
    }
}
