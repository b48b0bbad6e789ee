// Stands in for the outside licence control's type library interop assembly, which can't be had here:
// the control's event interface, as AxVBOLock.LockEventSink implements it.
namespace VBOLock
{
    public interface ILockControlEvents
    {
        void OnVerified();
        void OnBackDate();
        void OnRunning();
        void OnMissing();
        void OnExpired();
        void OnIllegal();
        void OnMaxtimes();
        void OnRegistered();
    }
}
