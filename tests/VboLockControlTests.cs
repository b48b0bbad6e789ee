using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AxVBOLock;
using Xunit;

namespace Tests
{
    public class VboLockControlTests
    {
        [Fact]
        public void EachSinkEventReachesItsHandler()
        {
            var control = new VboLockControl();
            var sink = new LockEventSink(control);
            var heard = new List<string>();
            EventHandler Hear(string name) => (s, e) => { Assert.Same(control, s); heard.Add(name); };
            control.Verified += Hear("Verified"); control.BackDate += Hear("BackDate");
            control.Running += Hear("Running"); control.Missing += Hear("Missing");
            control.Expired += Hear("Expired"); control.Illegal += Hear("Illegal");
            control.MaxTimes += Hear("MaxTimes"); control.Registered += Hear("Registered");
            sink.OnVerified(); sink.OnBackDate(); sink.OnRunning(); sink.OnMissing();
            sink.OnExpired(); sink.OnIllegal(); sink.OnMaxtimes(); sink.OnRegistered();
            Assert.Equal(new[] { "Verified", "BackDate", "Running", "Missing", "Expired", "Illegal", "MaxTimes", "Registered" }, heard);
        }

        [Fact]
        public void WithoutTheControlTheLicenceIsRefused()
        {
            var control = new VboLockControl();
            Assert.Throws<NotSupportedException>(() => control.CreateControl());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.MakeLicense);
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.GetTrialStatus());
            Assert.Throws<AxHost.InvalidActiveXStateException>(() => control.RegisterProduct());
        }
    }
}
